/*
 * Holds the add-in's saved user settings, all stored as strings or booleans. Every property reads
 * and writes through the base class indexer under its own name. They all go to one shared,
 * synchronized instance reached through Default. Save marks every loaded value as changed before
 * handing over to the base class, so all of them are written together.
 */
using System.Configuration;

namespace WelviRix.Properties
{
    // User settings of the Excel add-in: every name the add-in reads or writes, with the default its code implies.
    public sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Created once when the type is first used and wrapped by Synchronized, so every caller
        /// shares one instance whose access is synchronized.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Always returns the same instance, so a value set anywhere through Default is the one
        /// Save writes.
        /// </summary>
        public static Settings Default { get { return defaultInstance; } }

        // Mono's file provider writes a setting that was never read in this session as empty: each
        // value is read before the save.
        public override void Save()
        {
            // Assigning PropertyValue to itself sets the value's IsDirty flag, so base.Save writes
            // every value in the collection, not just those that were changed.
            foreach (SettingsPropertyValue v in PropertyValues)
            {
                v.PropertyValue = v.PropertyValue;
            }
            // Runs after the loop, so every value is already flagged as changed when the base
            // class decides what to write.
            base.Save();
        }

        /// <summary>
        /// The curve is kept as one comma-separated string, ten entries of 10 by default. The
        /// setter stores whatever text it is given, so the count and format of entries are not
        /// checked here.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10, 10, 10, 10, 10, 10, 10, 10, 10, 10")] public string CustomCurve1 { get { return (string)this["CustomCurve1"]; } set { this["CustomCurve1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("10, 10, 10, 10, 10, 10, 10, 10, 10, 10")] public string CustomCurve2 { get { return (string)this["CustomCurve2"]; } set { this["CustomCurve2"] = value; } }
        [UserScopedSetting, DefaultSettingValue("10, 10, 10, 10, 10, 10, 10, 10, 10, 10")] public string CustomCurve3 { get { return (string)this["CustomCurve3"]; } set { this["CustomCurve3"] = value; } }
        [UserScopedSetting, DefaultSettingValue("10, 10, 10, 10, 10, 10, 10, 10, 10, 10")] public string CustomCurve4 { get { return (string)this["CustomCurve4"]; } set { this["CustomCurve4"] = value; } }
        [UserScopedSetting, DefaultSettingValue("10, 10, 10, 10, 10, 10, 10, 10, 10, 10")] public string CustomCurve5 { get { return (string)this["CustomCurve5"]; } set { this["CustomCurve5"] = value; } }
        [UserScopedSetting, DefaultSettingValue("10, 10, 10, 10, 10, 10, 10, 10, 10, 10")] public string CustomCurve6 { get { return (string)this["CustomCurve6"]; } set { this["CustomCurve6"] = value; } }
        [UserScopedSetting, DefaultSettingValue("10, 10, 10, 10, 10, 10, 10, 10, 10, 10")] public string CustomCurve7 { get { return (string)this["CustomCurve7"]; } set { this["CustomCurve7"] = value; } }
        [UserScopedSetting, DefaultSettingValue("10, 10, 10, 10, 10, 10, 10, 10, 10, 10")] public string CustomCurve8 { get { return (string)this["CustomCurve8"]; } set { this["CustomCurve8"] = value; } }
        [UserScopedSetting, DefaultSettingValue("10, 10, 10, 10, 10, 10, 10, 10, 10, 10")] public string CustomCurve9 { get { return (string)this["CustomCurve9"]; } set { this["CustomCurve9"] = value; } }
        /// <summary>
        /// The last of ten curve slots. All ten share the same default and the same string storage.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10, 10, 10, 10, 10, 10, 10, 10, 10, 10")] public string CustomCurve10 { get { return (string)this["CustomCurve10"]; } set { this["CustomCurve10"] = value; } }

        /// <summary>
        /// Kept as a string, not a number, so a reader must convert it. The default is "1".
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")] public string CbUpdateInterval { get { return (string)this["CbUpdateInterval"]; } set { this["CbUpdateInterval"] = value; } }
        /// <summary>
        /// Boolean settings are unboxed with a cast from the indexer. The default string "False" or
        /// "True" is converted to bool by the settings system.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbCobraEV { get { return (bool)this["ChbCobraEV"]; } set { this["ChbCobraEV"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbCobraTP { get { return (bool)this["ChbCobraTP"]; } set { this["ChbCobraTP"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool ChbEnableEvents { get { return (bool)this["ChbEnableEvents"]; } set { this["ChbEnableEvents"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChbSTFS1 { get { return (bool)this["ChbSTFS1"]; } set { this["ChbSTFS1"] = value; } }

        /// <summary>
        /// These four strings start empty until something is written to them.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string calendarinfo { get { return (string)this["calendarinfo"]; } set { this["calendarinfo"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string ratebuildupHeader { get { return (string)this["ratebuildupHeader"]; } set { this["ratebuildupHeader"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string primaryratebuildups { get { return (string)this["primaryratebuildups"]; } set { this["primaryratebuildups"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string secondaryratebuildups { get { return (string)this["secondaryratebuildups"]; } set { this["secondaryratebuildups"] = value; } }
    }
}
