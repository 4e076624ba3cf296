/*
 * Defines one shared, thread-synchronized settings object whose typed properties read and write
 * named values through the ApplicationSettingsBase indexer. Each attributed property becomes a
 * setting named after the property and typed by it. When nothing is stored for a setting, its
 * DefaultSettingValue text is converted to that type. Stored values are loaded from the provider
 * on the first read of any setting, and they are written back only when Save is called on Default;
 * until then a change lives in memory and every caller using Default sees it. The ten curve
 * properties hold nothing here and forward each read to the Excel add-in's settings object.
 */
using System.Configuration;

namespace TelreTix.Properties
{
    // User settings of the MS Project add-in, kept in one XML file by CustomSettingsProvider.
    // Only string and bool settings: Restore Defaults and Load Settings assign each value as text or as True/False.
    [SettingsProvider(typeof(CustomSettingsProvider))]
    public sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// The instance is built once, during type initialization, and wrapped by Synchronized, so
        /// reads and writes coming from different threads are serialized on this one object. Any
        /// other Settings instance created elsewhere would keep its own separate in-memory cache,
        /// and Default would not see that instance's unsaved changes.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Every caller gets the same object, so an unsaved change made in one form is already what
        /// another form reads back. Persisting anything needs a call to Save on this instance.
        /// </summary>
        public static Settings Default { get { return defaultInstance; } }

        /// <summary>
        /// Each accessor passes its own property name as the indexer key. The key must equal the
        /// property name exactly, because the setting is registered under that name; a mismatched
        /// key compiles but makes the indexer throw when it runs. The cast unboxes the stored
        /// object, so the property type and the cast must agree. CAPF1 to CAPF20 default to Text1
        /// to Text20 in order; for example, CAPF7 reads "Text7 ()" on a fresh profile.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Text1 ()")] public string CAPF1 { get { return (string)this["CAPF1"]; } set { this["CAPF1"] = value; } }
        /// <summary>
        /// Assigning through the indexer first raises SettingChanging, whose handler can cancel the
        /// change, and then PropertyChanged. The new value stays in memory until Save.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Text2 ()")] public string CAPF2 { get { return (string)this["CAPF2"]; } set { this["CAPF2"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text3 ()")] public string CAPF3 { get { return (string)this["CAPF3"]; } set { this["CAPF3"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text4 ()")] public string CAPF4 { get { return (string)this["CAPF4"]; } set { this["CAPF4"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text5 ()")] public string CAPF5 { get { return (string)this["CAPF5"]; } set { this["CAPF5"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text6 ()")] public string CAPF6 { get { return (string)this["CAPF6"]; } set { this["CAPF6"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text7 ()")] public string CAPF7 { get { return (string)this["CAPF7"]; } set { this["CAPF7"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text8 ()")] public string CAPF8 { get { return (string)this["CAPF8"]; } set { this["CAPF8"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text9 ()")] public string CAPF9 { get { return (string)this["CAPF9"]; } set { this["CAPF9"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text10 ()")] public string CAPF10 { get { return (string)this["CAPF10"]; } set { this["CAPF10"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text11 ()")] public string CAPF11 { get { return (string)this["CAPF11"]; } set { this["CAPF11"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text12 ()")] public string CAPF12 { get { return (string)this["CAPF12"]; } set { this["CAPF12"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text13 ()")] public string CAPF13 { get { return (string)this["CAPF13"]; } set { this["CAPF13"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text14 ()")] public string CAPF14 { get { return (string)this["CAPF14"]; } set { this["CAPF14"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text15 ()")] public string CAPF15 { get { return (string)this["CAPF15"]; } set { this["CAPF15"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text16 ()")] public string CAPF16 { get { return (string)this["CAPF16"]; } set { this["CAPF16"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text17 ()")] public string CAPF17 { get { return (string)this["CAPF17"]; } set { this["CAPF17"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text18 ()")] public string CAPF18 { get { return (string)this["CAPF18"]; } set { this["CAPF18"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text19 ()")] public string CAPF19 { get { return (string)this["CAPF19"]; } set { this["CAPF19"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text20 ()")] public string CAPF20 { get { return (string)this["CAPF20"]; } set { this["CAPF20"] = value; } }

        /// <summary>
        /// Cobra1 to Cobra7 carry on the numbering after the CAPF group: Cobra1 defaults to "Text21
        /// ()" and Cobra7 to "Text27 ()". On defaults, no two of these twenty-seven settings name
        /// the same field.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Text21 ()")] public string Cobra1 { get { return (string)this["Cobra1"]; } set { this["Cobra1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text22 ()")] public string Cobra2 { get { return (string)this["Cobra2"]; } set { this["Cobra2"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text23 ()")] public string Cobra3 { get { return (string)this["Cobra3"]; } set { this["Cobra3"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text24 ()")] public string Cobra4 { get { return (string)this["Cobra4"]; } set { this["Cobra4"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text25 ()")] public string Cobra5 { get { return (string)this["Cobra5"]; } set { this["Cobra5"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text26 ()")] public string Cobra6 { get { return (string)this["Cobra6"]; } set { this["Cobra6"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text27 ()")] public string Cobra7 { get { return (string)this["Cobra7"]; } set { this["Cobra7"] = value; } }
        /// <summary>
        /// From Cobra8 on, the defaults switch to named task fields that keep the trailing " ()",
        /// such as "% Complete ()". Text compared against these values has to match that exact
        /// form, including the space and the parentheses.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("% Complete ()")] public string Cobra8 { get { return (string)this["Cobra8"]; } set { this["Cobra8"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Baseline Start ()")] public string Cobra9 { get { return (string)this["Cobra9"]; } set { this["Cobra9"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Baseline Finish ()")] public string Cobra10 { get { return (string)this["Cobra10"]; } set { this["Cobra10"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Actual Start ()")] public string Cobra11 { get { return (string)this["Cobra11"]; } set { this["Cobra11"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Actual Finish ()")] public string Cobra12 { get { return (string)this["Cobra12"]; } set { this["Cobra12"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Start ()")] public string Cobra13 { get { return (string)this["Cobra13"]; } set { this["Cobra13"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Finish ()")] public string Cobra14 { get { return (string)this["Cobra14"]; } set { this["Cobra14"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Name ()")] public string Cobra15 { get { return (string)this["Cobra15"]; } set { this["Cobra15"] = value; } }

        /// <summary>
        /// EVASF4 and EVASF5 default to "Unique ID ()" and "Outline Level ()". That spelling, with
        /// a space and " ()", differs from the "UniqueID" default of CBFilterCF further down, so
        /// code that handles both must not assume they share one format.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Unique ID ()")] public string EVASF4 { get { return (string)this["EVASF4"]; } set { this["EVASF4"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Outline Level ()")] public string EVASF5 { get { return (string)this["EVASF5"]; } set { this["EVASF5"] = value; } }
        /// <summary>
        /// The Cb strings from here through CbEVT start as empty strings, not null. An unset choice
        /// therefore reads back as "", and a null check alone will not detect it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string CbDiscrete { get { return (string)this["CbDiscrete"]; } set { this["CbDiscrete"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CbLOE { get { return (string)this["CbLOE"]; } set { this["CbLOE"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CbPP { get { return (string)this["CbPP"]; } set { this["CbPP"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CbWP { get { return (string)this["CbWP"]; } set { this["CbWP"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CbMS { get { return (string)this["CbMS"]; } set { this["CbMS"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CbZ1 { get { return (string)this["CbZ1"]; } set { this["CbZ1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CbSMT { get { return (string)this["CbSMT"]; } set { this["CbSMT"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CbSVT { get { return (string)this["CbSVT"]; } set { this["CbSVT"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CbEVASCP { get { return (string)this["CbEVASCP"]; } set { this["CbEVASCP"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CbJustification { get { return (string)this["CbJustification"]; } set { this["CbJustification"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CbXY { get { return (string)this["CbXY"]; } set { this["CbXY"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CbEVT { get { return (string)this["CbEVT"]; } set { this["CbEVT"] = value; } }
        /// <summary>
        /// CbENE1 to CbENE12 all start as "Equals". They match ChbBlank1 to ChbBlank12 below by
        /// suffix number, twelve of each, so a new entry in one group keeps that numbering only if
        /// the other group gets the same suffix.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Equals")] public string CbENE1 { get { return (string)this["CbENE1"]; } set { this["CbENE1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Equals")] public string CbENE2 { get { return (string)this["CbENE2"]; } set { this["CbENE2"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Equals")] public string CbENE3 { get { return (string)this["CbENE3"]; } set { this["CbENE3"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Equals")] public string CbENE4 { get { return (string)this["CbENE4"]; } set { this["CbENE4"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Equals")] public string CbENE5 { get { return (string)this["CbENE5"]; } set { this["CbENE5"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Equals")] public string CbENE6 { get { return (string)this["CbENE6"]; } set { this["CbENE6"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Equals")] public string CbENE7 { get { return (string)this["CbENE7"]; } set { this["CbENE7"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Equals")] public string CbENE8 { get { return (string)this["CbENE8"]; } set { this["CbENE8"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Equals")] public string CbENE9 { get { return (string)this["CbENE9"]; } set { this["CbENE9"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Equals")] public string CbENE10 { get { return (string)this["CbENE10"]; } set { this["CbENE10"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Equals")] public string CbENE11 { get { return (string)this["CbENE11"]; } set { this["CbENE11"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Equals")] public string CbENE12 { get { return (string)this["CbENE12"]; } set { this["CbENE12"] = value; } }
        /// <summary>
        /// Each bool default is the text "False" or "True", converted to bool when nothing is
        /// stored. The attribute must therefore hold exactly a text that the bool converter
        /// accepts, or the value read back will not be a usable bool.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbBlank1 { get { return (bool)this["ChbBlank1"]; } set { this["ChbBlank1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbBlank2 { get { return (bool)this["ChbBlank2"]; } set { this["ChbBlank2"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbBlank3 { get { return (bool)this["ChbBlank3"]; } set { this["ChbBlank3"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbBlank4 { get { return (bool)this["ChbBlank4"]; } set { this["ChbBlank4"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbBlank5 { get { return (bool)this["ChbBlank5"]; } set { this["ChbBlank5"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbBlank6 { get { return (bool)this["ChbBlank6"]; } set { this["ChbBlank6"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbBlank7 { get { return (bool)this["ChbBlank7"]; } set { this["ChbBlank7"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbBlank8 { get { return (bool)this["ChbBlank8"]; } set { this["ChbBlank8"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbBlank9 { get { return (bool)this["ChbBlank9"]; } set { this["ChbBlank9"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbBlank10 { get { return (bool)this["ChbBlank10"]; } set { this["ChbBlank10"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbBlank11 { get { return (bool)this["ChbBlank11"]; } set { this["ChbBlank11"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbBlank12 { get { return (bool)this["ChbBlank12"]; } set { this["ChbBlank12"] = value; } }

        /// <summary>
        /// HC14F1 to HC14F20 all hold "" until they are assigned. Their twenty suffixes run in the
        /// same range as CAPF1 to CAPF20, but they are separate settings with separate stored
        /// values.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F1 { get { return (string)this["HC14F1"]; } set { this["HC14F1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F2 { get { return (string)this["HC14F2"]; } set { this["HC14F2"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F3 { get { return (string)this["HC14F3"]; } set { this["HC14F3"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F4 { get { return (string)this["HC14F4"]; } set { this["HC14F4"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F5 { get { return (string)this["HC14F5"]; } set { this["HC14F5"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F6 { get { return (string)this["HC14F6"]; } set { this["HC14F6"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F7 { get { return (string)this["HC14F7"]; } set { this["HC14F7"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F8 { get { return (string)this["HC14F8"]; } set { this["HC14F8"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F9 { get { return (string)this["HC14F9"]; } set { this["HC14F9"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F10 { get { return (string)this["HC14F10"]; } set { this["HC14F10"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F11 { get { return (string)this["HC14F11"]; } set { this["HC14F11"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F12 { get { return (string)this["HC14F12"]; } set { this["HC14F12"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F13 { get { return (string)this["HC14F13"]; } set { this["HC14F13"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F14 { get { return (string)this["HC14F14"]; } set { this["HC14F14"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F15 { get { return (string)this["HC14F15"]; } set { this["HC14F15"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F16 { get { return (string)this["HC14F16"]; } set { this["HC14F16"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F17 { get { return (string)this["HC14F17"]; } set { this["HC14F17"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F18 { get { return (string)this["HC14F18"]; } set { this["HC14F18"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F19 { get { return (string)this["HC14F19"]; } set { this["HC14F19"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string HC14F20 { get { return (string)this["HC14F20"]; } set { this["HC14F20"] = value; } }
        /// <summary>
        /// HC14Exclude is a string, while Chb14Exclude on the next line is a bool. Each keeps its
        /// own stored value, so setting one never changes the other.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string HC14Exclude { get { return (string)this["HC14Exclude"]; } set { this["HC14Exclude"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool Chb14Exclude { get { return (bool)this["Chb14Exclude"]; } set { this["Chb14Exclude"] = value; } }
        /// <summary>
        /// ChBExtTasks is written with a capital B, unlike the Chb prefix around it. The key string
        /// and the property name must keep that exact spelling.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChBExtTasks { get { return (bool)this["ChBExtTasks"]; } set { this["ChBExtTasks"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbSumTasks14 { get { return (bool)this["ChbSumTasks14"]; } set { this["ChbSumTasks14"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbIgnoreBaseline14pt { get { return (bool)this["ChbIgnoreBaseline14pt"]; } set { this["ChbIgnoreBaseline14pt"] = value; } }
        /// <summary>
        /// ChbAssignLvl14pt is the only setting in this block whose default is True, so a fresh
        /// profile starts with it on and its neighbours off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")] public bool ChbAssignLvl14pt { get { return (bool)this["ChbAssignLvl14pt"]; } set { this["ChbAssignLvl14pt"] = value; } }
        /// <summary>
        /// Cb14ptMS is a bool, although every other Cb name in this class is a string. Its accessor
        /// unboxes to bool, so code must not read or assign it as text.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool Cb14ptMS { get { return (bool)this["Cb14ptMS"]; } set { this["Cb14ptMS"] = value; } }

        /// <summary>
        /// BtnMSProSS is the only Btn setting with a preset field, "Number2 ()". BtnMSPro1 to
        /// BtnMSPro10 and BtnMSProMS64 start empty. Despite the prefix, all of these are stored
        /// strings, not controls.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Number2 ()")] public string BtnMSProSS { get { return (string)this["BtnMSProSS"]; } set { this["BtnMSProSS"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string BtnMSPro1 { get { return (string)this["BtnMSPro1"]; } set { this["BtnMSPro1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string BtnMSPro2 { get { return (string)this["BtnMSPro2"]; } set { this["BtnMSPro2"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string BtnMSPro3 { get { return (string)this["BtnMSPro3"]; } set { this["BtnMSPro3"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string BtnMSPro4 { get { return (string)this["BtnMSPro4"]; } set { this["BtnMSPro4"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string BtnMSPro5 { get { return (string)this["BtnMSPro5"]; } set { this["BtnMSPro5"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string BtnMSPro6 { get { return (string)this["BtnMSPro6"]; } set { this["BtnMSPro6"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string BtnMSPro7 { get { return (string)this["BtnMSPro7"]; } set { this["BtnMSPro7"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string BtnMSPro8 { get { return (string)this["BtnMSPro8"]; } set { this["BtnMSPro8"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string BtnMSPro9 { get { return (string)this["BtnMSPro9"]; } set { this["BtnMSPro9"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string BtnMSPro10 { get { return (string)this["BtnMSPro10"]; } set { this["BtnMSPro10"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string BtnMSProMS64 { get { return (string)this["BtnMSProMS64"]; } set { this["BtnMSProMS64"] = value; } }
        /// <summary>
        /// ChbMSProHide1 to ChbMSProHide10 match BtnMSPro1 to BtnMSPro10 by suffix number, ten of
        /// each. BtnMSProMS64 has no Hide partner among these bools.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbMSProHide1 { get { return (bool)this["ChbMSProHide1"]; } set { this["ChbMSProHide1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbMSProHide2 { get { return (bool)this["ChbMSProHide2"]; } set { this["ChbMSProHide2"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbMSProHide3 { get { return (bool)this["ChbMSProHide3"]; } set { this["ChbMSProHide3"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbMSProHide4 { get { return (bool)this["ChbMSProHide4"]; } set { this["ChbMSProHide4"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbMSProHide5 { get { return (bool)this["ChbMSProHide5"]; } set { this["ChbMSProHide5"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbMSProHide6 { get { return (bool)this["ChbMSProHide6"]; } set { this["ChbMSProHide6"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbMSProHide7 { get { return (bool)this["ChbMSProHide7"]; } set { this["ChbMSProHide7"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbMSProHide8 { get { return (bool)this["ChbMSProHide8"]; } set { this["ChbMSProHide8"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbMSProHide9 { get { return (bool)this["ChbMSProHide9"]; } set { this["ChbMSProHide9"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbMSProHide10 { get { return (bool)this["ChbMSProHide10"]; } set { this["ChbMSProHide10"] = value; } }
        /// <summary>
        /// These three bools and the Hide flags above all start false. A fresh profile therefore
        /// begins with every one of them off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbMSProVL { get { return (bool)this["ChbMSProVL"]; } set { this["ChbMSProVL"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbMSProSort { get { return (bool)this["ChbMSProSort"]; } set { this["ChbMSProSort"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbMSPro2Paths { get { return (bool)this["ChbMSPro2Paths"]; } set { this["ChbMSPro2Paths"] = value; } }
        /// <summary>
        /// CbMSProSetting defaults to "_Default", the same text as CbClient below, leading
        /// underscore included. That text is the stored value itself, so comparisons with it must
        /// include the underscore.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("_Default")] public string CbMSProSetting { get { return (string)this["CbMSProSetting"]; } set { this["CbMSProSetting"] = value; } }

        /// <summary>
        /// RiskMinD, RiskMaxD, RiskML and RiskTSDF are strings that start empty. An unset entry
        /// reads as "", not as zero, and passing "" to double.Parse throws FormatException, so
        /// callers that convert these must handle the empty case first.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string RiskMinD { get { return (string)this["RiskMinD"]; } set { this["RiskMinD"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string RiskMaxD { get { return (string)this["RiskMaxD"]; } set { this["RiskMaxD"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string RiskML { get { return (string)this["RiskML"]; } set { this["RiskML"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string RiskTSDF { get { return (string)this["RiskTSDF"]; } set { this["RiskTSDF"] = value; } }
        /// <summary>
        /// RiskDD starts as the text "Triangular" and RiskPERT starts false. Nothing here ties the
        /// two together; each is stored and reset on its own.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Triangular")] public string RiskDD { get { return (string)this["RiskDD"]; } set { this["RiskDD"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool RiskPERT { get { return (bool)this["RiskPERT"]; } set { this["RiskPERT"] = value; } }
        /// <summary>
        /// RiskPERTML is kept as text. Its default "4" reads back as the string "4", not the number
        /// 4, so a caller needing a number has to parse it. A non-numeric string assigned here is
        /// stored without complaint.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("4")] public string RiskPERTML { get { return (string)this["RiskPERTML"]; } set { this["RiskPERTML"] = value; } }

        // The custom curves are the Excel add-in's settings: its Curves form edits them for both add-ins.
        public string CustomCurve1 { get { return WelviRix.Properties.Settings.Default.CustomCurve1; } }
        /// <summary>
        /// These getters carry no setting attributes, so they are not settings of this class. They
        /// are absent from its property collection, the indexer cannot find them by name, and Save
        /// or Reload on this class never touches them. Every read goes straight to the Excel
        /// add-in's Default and returns that object's current in-memory value, saved or not.
        /// </summary>
        public string CustomCurve2 { get { return WelviRix.Properties.Settings.Default.CustomCurve2; } }
        public string CustomCurve3 { get { return WelviRix.Properties.Settings.Default.CustomCurve3; } }
        public string CustomCurve4 { get { return WelviRix.Properties.Settings.Default.CustomCurve4; } }
        public string CustomCurve5 { get { return WelviRix.Properties.Settings.Default.CustomCurve5; } }
        public string CustomCurve6 { get { return WelviRix.Properties.Settings.Default.CustomCurve6; } }
        public string CustomCurve7 { get { return WelviRix.Properties.Settings.Default.CustomCurve7; } }
        public string CustomCurve8 { get { return WelviRix.Properties.Settings.Default.CustomCurve8; } }
        public string CustomCurve9 { get { return WelviRix.Properties.Settings.Default.CustomCurve9; } }
        public string CustomCurve10 { get { return WelviRix.Properties.Settings.Default.CustomCurve10; } }

        /// <summary>
        /// CAPTimeInterval defaults to "Weekly" and CAPDOW to "Friday". Both are free text, so a
        /// value outside what readers expect is accepted and stored unchanged.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Weekly")] public string CAPTimeInterval { get { return (string)this["CAPTimeInterval"]; } set { this["CAPTimeInterval"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Friday")] public string CAPDOW { get { return (string)this["CAPDOW"]; } set { this["CAPDOW"] = value; } }
        /// <summary>
        /// CbDivideBy is the string "60" by default, and ChbDoNotDby60 further down is a separate
        /// bool that starts false. Neither accessor looks at the other, so changing one leaves the
        /// other as it was.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("60")] public string CbDivideBy { get { return (string)this["CbDivideBy"]; } set { this["CbDivideBy"] = value; } }
        /// <summary>
        /// The default "%Complete" has no space and no " ()", unlike Cobra8's "% Complete ()". The
        /// two are different strings and do not compare equal.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("%Complete")] public string CAPRWAutoCalc { get { return (string)this["CAPRWAutoCalc"]; } set { this["CAPRWAutoCalc"] = value; } }
        /// <summary>
        /// Every bool from CAPCurve through ChbOpenAllowed starts false, so on defaults all of
        /// these options are off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool CAPCurve { get { return (bool)this["CAPCurve"]; } set { this["CAPCurve"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool CAPDivide100 { get { return (bool)this["CAPDivide100"]; } set { this["CAPDivide100"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool CAPCalcRW { get { return (bool)this["CAPCalcRW"]; } set { this["CAPCalcRW"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbSumTasksCAP { get { return (bool)this["ChbSumTasksCAP"]; } set { this["ChbSumTasksCAP"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbCAPAfterStatus { get { return (bool)this["ChbCAPAfterStatus"]; } set { this["ChbCAPAfterStatus"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbAltAssign { get { return (bool)this["ChbAltAssign"]; } set { this["ChbAltAssign"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbPA { get { return (bool)this["ChbPA"]; } set { this["ChbPA"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbExportCAPTotals { get { return (bool)this["ChbExportCAPTotals"]; } set { this["ChbExportCAPTotals"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbIgnoreCustomCalendar { get { return (bool)this["ChbIgnoreCustomCalendar"]; } set { this["ChbIgnoreCustomCalendar"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbDoNotDby60 { get { return (bool)this["ChbDoNotDby60"]; } set { this["ChbDoNotDby60"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbOpenAllowed { get { return (bool)this["ChbOpenAllowed"]; } set { this["ChbOpenAllowed"] = value; } }
        /// <summary>
        /// Both cushions default to the text "0" rather than a number, so whoever uses them must
        /// parse them. An empty or non-numeric value assigned here is kept as it is.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")] public string CbFirstPeriodCushion { get { return (string)this["CbFirstPeriodCushion"]; } set { this["CbFirstPeriodCushion"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public string CbLastPeriodCushion { get { return (string)this["CbLastPeriodCushion"]; } set { this["CbLastPeriodCushion"] = value; } }
        /// <summary>
        /// ChbRateBuildup is a bool that starts false, and the two rate fields after it are strings
        /// that start empty. They are stored independently of the rate-buildup strings at the end
        /// of the class.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbRateBuildup { get { return (bool)this["ChbRateBuildup"]; } set { this["ChbRateBuildup"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CbRateBBaseline { get { return (string)this["CbRateBBaseline"]; } set { this["CbRateBBaseline"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CbRateBForecast { get { return (string)this["CbRateBForecast"]; } set { this["CbRateBForecast"] = value; } }

        /// <summary>
        /// The bools in this group start false, except ChbEnableEvents.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbCA2 { get { return (bool)this["ChbCA2"]; } set { this["ChbCA2"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbCA3 { get { return (bool)this["ChbCA3"]; } set { this["ChbCA3"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbCobraEV { get { return (bool)this["ChbCobraEV"]; } set { this["ChbCobraEV"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbCobraTP { get { return (bool)this["ChbCobraTP"]; } set { this["ChbCobraTP"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbCATCPIBreak { get { return (bool)this["ChbCATCPIBreak"]; } set { this["ChbCATCPIBreak"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbWPTCPIBreak { get { return (bool)this["ChbWPTCPIBreak"]; } set { this["ChbWPTCPIBreak"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbStatusFileGBWP { get { return (bool)this["ChbStatusFileGBWP"]; } set { this["ChbStatusFileGBWP"] = value; } }
        /// <summary>
        /// ChbEnableEvents is the one True default in this group, so a fresh profile starts with it
        /// on and every neighbour off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")] public bool ChbEnableEvents { get { return (bool)this["ChbEnableEvents"]; } set { this["ChbEnableEvents"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbTimeNowPass { get { return (bool)this["ChbTimeNowPass"]; } set { this["ChbTimeNowPass"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbCPLI { get { return (bool)this["ChbCPLI"]; } set { this["ChbCPLI"] = value; } }
        /// <summary>
        /// CbUpdateInterval is the text "1", not an integer; readers must convert it, and any
        /// string assigned here is stored as given.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")] public string CbUpdateInterval { get { return (string)this["CbUpdateInterval"]; } set { this["CbUpdateInterval"] = value; } }

        /// <summary>
        /// CBFilterCF defaults to "UniqueID", with no space and no " ()", while CBFilterNum and
        /// CBSearchOther use the field style "Number1 ()" and "Text5 ()". CBSearchOther starts with
        /// the same text as CAPF5, but the two are stored separately.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("UniqueID")] public string CBFilterCF { get { return (string)this["CBFilterCF"]; } set { this["CBFilterCF"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Number1 ()")] public string CBFilterNum { get { return (string)this["CBFilterNum"]; } set { this["CBFilterNum"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CBFilterFlag { get { return (string)this["CBFilterFlag"]; } set { this["CBFilterFlag"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Text5 ()")] public string CBSearchOther { get { return (string)this["CBSearchOther"]; } set { this["CBSearchOther"] = value; } }
        /// <summary>
        /// LastSearch, LastUIDSearch, FormTbCF and SentFrom start empty. Because they are
        /// user-scoped, a value assigned at run time survives only if Save is called before the
        /// process ends.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string LastSearch { get { return (string)this["LastSearch"]; } set { this["LastSearch"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string LastUIDSearch { get { return (string)this["LastUIDSearch"]; } set { this["LastUIDSearch"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string FormTbCF { get { return (string)this["FormTbCF"]; } set { this["FormTbCF"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string SentFrom { get { return (string)this["SentFrom"]; } set { this["SentFrom"] = value; } }
        /// <summary>
        /// ChbWarn starts True while ChbSelectedTasks and ChbSA start false.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")] public bool ChbWarn { get { return (bool)this["ChbWarn"]; } set { this["ChbWarn"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbSelectedTasks { get { return (bool)this["ChbSelectedTasks"]; } set { this["ChbSelectedTasks"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbSA { get { return (bool)this["ChbSA"]; } set { this["ChbSA"] = value; } }

        /// <summary>
        /// These three names begin with a lower-case c, unlike their neighbours. The indexer key
        /// repeats the property name, so both must keep that spelling.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool cbShowSummary { get { return (bool)this["cbShowSummary"]; } set { this["cbShowSummary"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool cbOutline { get { return (bool)this["cbOutline"]; } set { this["cbOutline"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool cbIndent { get { return (bool)this["cbIndent"]; } set { this["cbIndent"] = value; } }
        /// <summary>
        /// ChbShowAsk and ChbCalcSubsAsk start True, while ChbCalcSubs starts false, so on defaults
        /// the ask flags are on and the calculation flag is off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")] public bool ChbShowAsk { get { return (bool)this["ChbShowAsk"]; } set { this["ChbShowAsk"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbCalcSubs { get { return (bool)this["ChbCalcSubs"]; } set { this["ChbCalcSubs"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool ChbCalcSubsAsk { get { return (bool)this["ChbCalcSubsAsk"]; } set { this["ChbCalcSubsAsk"] = value; } }
        /// <summary>
        /// CbView is kept as the text "Gantt Chart" and CbClient as "_Default"; each is returned
        /// exactly as stored.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Gantt Chart")] public string CbView { get { return (string)this["CbView"]; } set { this["CbView"] = value; } }
        [UserScopedSetting, DefaultSettingValue("_Default")] public string CbClient { get { return (string)this["CbClient"]; } set { this["CbClient"] = value; } }
        /// <summary>
        /// CbSSPosition and CbPathPosition share the default "07 - right middle". The whole text is
        /// stored verbatim, two-digit prefix included, so it must be matched in full.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("07 - right middle")] public string CbSSPosition { get { return (string)this["CbSSPosition"]; } set { this["CbSSPosition"] = value; } }
        [UserScopedSetting, DefaultSettingValue("07 - right middle")] public string CbPathPosition { get { return (string)this["CbPathPosition"]; } set { this["CbPathPosition"] = value; } }
        /// <summary>
        /// CbNumPathsToRun is the text "1", and CbTraceActuals is a bool that starts false.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")] public string CbNumPathsToRun { get { return (string)this["CbNumPathsToRun"]; } set { this["CbNumPathsToRun"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool CbTraceActuals { get { return (bool)this["CbTraceActuals"]; } set { this["CbTraceActuals"] = value; } }
        /// <summary>
        /// QBDLocation starts empty, so until it is assigned and saved it reads as "".
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string QBDLocation { get { return (string)this["QBDLocation"]; } set { this["QBDLocation"] = value; } }

        /// <summary>
        /// Bookmark1 to Bookmark10 are ten fixed string slots that all start empty. Adding a slot
        /// means adding another property with a matching key.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string Bookmark1 { get { return (string)this["Bookmark1"]; } set { this["Bookmark1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string Bookmark2 { get { return (string)this["Bookmark2"]; } set { this["Bookmark2"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string Bookmark3 { get { return (string)this["Bookmark3"]; } set { this["Bookmark3"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string Bookmark4 { get { return (string)this["Bookmark4"]; } set { this["Bookmark4"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string Bookmark5 { get { return (string)this["Bookmark5"]; } set { this["Bookmark5"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string Bookmark6 { get { return (string)this["Bookmark6"]; } set { this["Bookmark6"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string Bookmark7 { get { return (string)this["Bookmark7"]; } set { this["Bookmark7"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string Bookmark8 { get { return (string)this["Bookmark8"]; } set { this["Bookmark8"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string Bookmark9 { get { return (string)this["Bookmark9"]; } set { this["Bookmark9"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string Bookmark10 { get { return (string)this["Bookmark10"]; } set { this["Bookmark10"] = value; } }

        /// <summary>
        /// These last four names are all lower case and all start empty. Each returns "" until
        /// something is assigned, and keeps an assigned value across sessions only after Save.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string calendar { get { return (string)this["calendar"]; } set { this["calendar"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string ratebuildupHeader { get { return (string)this["ratebuildupHeader"]; } set { this["ratebuildupHeader"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string primaryratebuildups { get { return (string)this["primaryratebuildups"]; } set { this["primaryratebuildups"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string secondaryratebuildups { get { return (string)this["secondaryratebuildups"]; } set { this["secondaryratebuildups"] = value; } }
    }
}
