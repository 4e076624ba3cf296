/*
 * Holds state shared across the add-in, including static handles for Microsoft Project and Excel,
 * field identifiers, curve arrays and period tables, along with the rules that decide whether a
 * task field value passes a user-configured filter. Each filter category has three static
 * accessors that read its stored settings: the value to match, whether blank task values count as
 * matches, and the matching mode. These line up with the parameters of TrueOrFalse, which combines
 * them with a task's field value into a pass or fail. The Is helpers report whether a value's
 * string form parses as a date, a double or an int.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.MSProject;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;

using Microsoft.VisualBasic;

namespace TelreTix {
        partial class CommonFunctions {
        public PjFieldType TaskFieldType;
        public PjField EVASF4;
        public PjField EVASF5;
        /// <summary>
        /// These three handles are static, so every instance of this class and every static method
        /// shares one Project application, one active project and one Excel application.
        /// </summary>
        public static Microsoft.Office.Interop.MSProject.Application App;
        public static Project pj;
        public static Microsoft.Office.Interop.Excel.Application xlApp;

        public long NumShownTasks; //For purposes of ShowGood and ShowBad macro

        public string Ex; //just a blank string to ignore particular returns of functions

        //Cobra field numbers are hardcoded (PF1-PF21, Cobra1- Cobra 15);
        public PjField PF1;
        public PjField PF2;
        public PjField PF3;
        public PjField PF4;
        public PjField PF5;
        public PjField PF6;
        public PjField PF7;
        public PjField PF8;
        public PjField PF9;
        public PjField PF10;
        public PjField PF11;
        public PjField PF12;
        public PjField PF13;
        public PjField PF14;
        public PjField PF15;
        public PjField PF16;
        public PjField PF17;
        public PjField PF18;
        public PjField PF19;
        public PjField PF20;
        public PjField PF21A;
        public PjField PF21B;
        public PjField PF21C;
        public PjField PF21D;
        public PjField Cobra1;
        public PjField Cobra2;
        public PjField Cobra3;
        public PjField Cobra4;
        public PjField Cobra5;
        public PjField Cobra6;
        public PjField Cobra7;
        public PjField Cobra8;
        public PjField Cobra9;
        public PjField Cobra10;
        public PjField Cobra11;
        public PjField Cobra12;
        public PjField Cobra13;
        public PjField Cobra14;
        public PjField Cobra15;

        /// <summary>
        /// Static like the application handles, so every instance sees the same table once it is
        /// filled.
        /// </summary>
        public static object[,] PeriodEndArray;
        public static double[,] AvailableHours;
        public HashSet<object> RateBuildupsCostHashSet;

        /// <summary>
        /// Starts at zero for each new instance, since it is an instance field.
        /// </summary>
        public int ShowAllTries = 0;

        //CUSTOM CURVE DISTRIBUTIONS
        public double[] BackLoad;
        public double[] Bell;
        public double[] FrontLoad;
        public double[] Camel;

        public double[] Duck;
        public double[] ReverseDuck;

        public double[] Custom1;
        public double[] Custom2;
        public double[] Custom3;
        public double[] Custom4;
        public double[] Custom5;

        public double[] Custom6;
        public double[] Custom7;
        public double[] Custom8;
        public double[] Custom9;
        public double[] Custom10;

        private string[,] HeaderExcel;
        private int NumCAPPivot;


        /// <summary>
        /// Each accessor reads the stored setting on every call and keeps no copy, so a setting
        /// saved between calls is seen on the next call.
        /// </summary>
        public static string DiscreteDefinition() {
            return TelreTix.Properties.Settings.Default.CbDiscrete;
        }

        /// <summary>
        /// The IncludeBlanks accessors return the stored flag that TrueOrFalse takes as Blanks, and
        /// the Logic accessors return the mode string it takes as Logic.
        /// </summary>
        public static bool DiscreteIncludeBlanks() {
            return TelreTix.Properties.Settings.Default.ChbBlank1;
        }
        public static string DiscreteLogic() {
            return TelreTix.Properties.Settings.Default.CbENE1;
        }
        public static string LOEDefinition() {
            return TelreTix.Properties.Settings.Default.CbLOE;
        }

        public static bool LOEIncludeBlanks() {
            return TelreTix.Properties.Settings.Default.ChbBlank2;
        }
        public static string LOELogic() {
            return TelreTix.Properties.Settings.Default.CbENE2;
        }
        public static string PPDefinition() {
            return TelreTix.Properties.Settings.Default.CbPP;
        }

        public static bool PPIncludeBlanks() {
            return TelreTix.Properties.Settings.Default.ChbBlank3;
        }
        public static string PPLogic() {
            return TelreTix.Properties.Settings.Default.CbENE3;
        }
        public static string WPDefinition() {
            return TelreTix.Properties.Settings.Default.CbWP;
        }

        public static bool WPIncludeBlanks() {
            return TelreTix.Properties.Settings.Default.ChbBlank4;
        }
        public static string WPLogic() {
            return TelreTix.Properties.Settings.Default.CbENE4;
        }
        public static string MSDefinition() {
            return TelreTix.Properties.Settings.Default.CbMS;
        }
        public static bool MSIncludeBlanks() {
            return TelreTix.Properties.Settings.Default.ChbBlank5;
        }
        public static string MSLogic() {
            return TelreTix.Properties.Settings.Default.CbENE5;
        }

        public static string EVTDefinition() {
            return TelreTix.Properties.Settings.Default.CbEVT;
        }

        /// <summary>
        /// The EVT pair reads the settings suffixed 12 rather than the next number in sequence, so
        /// within each group the setting suffixes match one another but do not follow the order of
        /// the methods.
        /// </summary>
        public static bool EVTIncludeBlanks() {
            return TelreTix.Properties.Settings.Default.ChbBlank12;
        }
        public static string EVTLogic() {
            return TelreTix.Properties.Settings.Default.CbENE12;
        }
        public static string Z1Definition() {
            return TelreTix.Properties.Settings.Default.CbZ1;
        }
        public static bool Z1IncludeBlanks() {
            return TelreTix.Properties.Settings.Default.ChbBlank6;
        }
        public static string Z1Logic() {
            return TelreTix.Properties.Settings.Default.CbENE6;
        }
        public static string SMTDefinition() {
            return TelreTix.Properties.Settings.Default.CbSMT;
        }
        public static bool SMTIncludeBlanks() {
            return TelreTix.Properties.Settings.Default.ChbBlank7;
        }
        public static string SMTLogic() {
            return TelreTix.Properties.Settings.Default.CbENE7;
        }
        public static string SVTDefinition() {
            return TelreTix.Properties.Settings.Default.CbSVT;
        }
        public static bool SVTIncludeBlanks() {
            return TelreTix.Properties.Settings.Default.ChbBlank8;
        }
        public static string SVTLogic() {
            return TelreTix.Properties.Settings.Default.CbENE8;
        }

        public static string CPDefinition() {
            return TelreTix.Properties.Settings.Default.CbEVASCP;
        }
        public static bool CPIncludeBlanks() {
            return TelreTix.Properties.Settings.Default.ChbBlank9;
        }
        public static string CPLogic() {
            return TelreTix.Properties.Settings.Default.CbENE9;
        }
        public static string DJDefinition() {
            return TelreTix.Properties.Settings.Default.CbJustification;
        }
        public static bool DJIncludeBlanks() {
            return TelreTix.Properties.Settings.Default.ChbBlank10;
        }
        public static string DJLogic() {
            return TelreTix.Properties.Settings.Default.CbENE10;
        }
        public static string XYDefinition() {
            return TelreTix.Properties.Settings.Default.CbXY;
        }
        public static bool XYIncludeBlanks() {
            return TelreTix.Properties.Settings.Default.ChbBlank11;
        }
        public static string XYLogic() {
            return TelreTix.Properties.Settings.Default.CbENE11;
        }

        /// <summary>
        /// Tests are applied in a fixed order: blank task values first, then the two catch-all
        /// modes, then the configured value against one of eight exact mode labels. Only a branch
        /// that explicitly returns true passes the task, and every other path ends at the final
        /// return false.
        /// </summary>
        public static bool TrueOrFalse(string EVASFieldValue, dynamic TaskFieldValue, string Logic, bool Blanks) {
            //Logic = either = or != or contains or not contains (2 equal or contains split by or)
            string taskEVASValue = Convert.ToString(TaskFieldValue);

            // Blank handling runs before Logic, so with Blanks true a blank task value passes even
            // when Logic is "No Tasks", and with Blanks false it fails even under "All Tasks".
            if (Blanks && taskEVASValue == "") {
                return true; //Blank should be included
            } else if (!Blanks && taskEVASValue == "") {
                return false; //Should return false ASAP to preserve RAM
            } else { //Blanks should not be included/taskEVASValue is not blank

                // Both catch-all modes ignore EVASFieldValue entirely and apply only to non-blank
                // task values.
                if (Logic == "All Tasks") {
                    return true;
                } else if (Logic == "No Tasks") {
                    return false;
                } else { //Normal Logic
                    // A blank or whitespace-only configured value skips every mode and reaches
                    // return false, so every non-blank task fails, including under "Does Not
                    // Equal".
                    if (EVASFieldValue.Trim() != "") { //No reason to run logic based on an empty string. 
                        // Logic is compared as an exact string, so only these exact labels select
                        // a branch, and any other label falls through to return false.
                        if (Logic == "Equals" || Logic == "Equals[OR]Equals (For 2+ Equal conditions)") {
                            if (Logic == "Equals") {
                                // The single-value comparison trims neither side and is
                                // case-sensitive, so a configured "A " does not equal a task value
                                // of "A".
                                if (taskEVASValue == EVASFieldValue) {
                                    return true;
                                }
                            } else { //"Equals[OR]Equals (For 2+ Equal conditions)"
                                // The multi-value form trims each part but not the task value: "A
                                // [OR]B" splits into "A " and "B", which trim to "A" and "B", so a
                                // task value of "B" passes.
                                List<string> EVASEqualValues = EVASFieldValue.Split(new string[] { "[OR]" }, StringSplitOptions.None).ToList();
                                // An empty part, as left by a trailing separator such as "A[OR]",
                                // fails every task instead of being ignored.
                                if (EVASEqualValues.Any(x => x.Trim() == "")) {
                                    return false;
                                } else if (EVASEqualValues.Any(x => x.Trim() == taskEVASValue)) {
                                    return true;
                                }
                            }

                        } else if (Logic == "Does Not Equal" || Logic == "Does Not Equal[AND]Does Not Equal (For 2+ Does Not Equal conditions)") {
                            if (Logic == "Does Not Equal") {
                                // Any task value that differs in the slightest way passes,
                                // including a difference only in case or in surrounding spaces.
                                if (taskEVASValue != EVASFieldValue) {
                                    return true;
                                }
                            } else { //"Does Not Equal[AND]Does Not Equal (For 2+ Does Not Equal conditions)")
                                // The parts are joined with AND: for "X[AND]Y", a task value of
                                // "Z" passes, while "X" fails because it matches one part.
                                List<string> EVASDoesNotEqualValues = EVASFieldValue.Split(new string[] { "[AND]" }, StringSplitOptions.None).ToList();
                                if (EVASDoesNotEqualValues.Any(x => x.Trim() == "")) {
                                    return false;
                                } else if (EVASDoesNotEqualValues.All(x => x.Trim() != taskEVASValue)) {
                                    return true;
                                }
                            }

                        } else if (Logic == "Contains" || Logic == "Contains[OR]Contains (For 2+ Contains conditions)") {
                            if (Logic == "Contains") {
                                // Contains here is an ordinal, case-sensitive substring test, so a
                                // configured "ab" matches a task value of "cabin" but not "CAB".
                                if (taskEVASValue.Contains(EVASFieldValue)) {
                                    return true;
                                }
                            } else { //"Contains[OR]Contains (For 2+ Contains conditions)"
                                List<string> EVASContainsValues = EVASFieldValue.Split(new string[] { "[OR]" }, StringSplitOptions.None).ToList();
                                if (EVASContainsValues.Any(x => x.Trim() == "")) {
                                    return false;
                                } else if (EVASContainsValues.Any(x => taskEVASValue.Contains(x.Trim()))) {
                                    return true;
                                }
                            }

                        } else if (Logic == "Does Not Contain" || Logic == "Does Not Contain[AND]Does Not Contain(For 2 + Does Not Contain conditions)") {
                            if (Logic == "Does Not Contain") {
                                if (!taskEVASValue.Contains(EVASFieldValue)) {
                                    return true;
                                }
                            } else { //"Does Not Contain[AND]Does Not Contain"
                                List<string> EVASDoesNotContainValues = EVASFieldValue.Split(new string[] { "[AND]" }, StringSplitOptions.None).ToList();
                                if (EVASDoesNotContainValues.Any(x => x.Trim() == "")) {
                                    return false;
                                } else if (EVASDoesNotContainValues.All(x => !taskEVASValue.Contains(x.Trim()))) {
                                    return true;
                                }
                            }
                        } //no else return false, then
                    }
                    // Reached whenever a selected mode did not return true, or when the configured
                    // value was blank.
                    return false;
                }

            }
        }

        /// <summary>
        /// The parsed value is thrown away, so callers learn only whether parsing would work.
        /// DateTime.TryParse follows the current culture, so the result for the same text can
        /// differ between machines with different regional settings.
        /// </summary>
        public static bool IsDateTime(dynamic PassedValue) {
            DateTime val;
            if (DateTime.TryParse(Convert.ToString(PassedValue), out val)) {
                return true;
            }
            return false;
        }

        public static bool IsDouble(dynamic PassedValue) {
            double val;
            // double.TryParse accepts decimals, exponents and group separators in the current
            // culture's format, so "1.5" and "1e3" pass.
            if (double.TryParse(Convert.ToString(PassedValue), out val)) {
                return true;
            }
            return false;
        }

        public static bool IsInt(dynamic PassedValue) {
            int val;
            // int.TryParse allows surrounding whitespace and a sign but no decimal point or group
            // separator, so " 7 " passes while "12.0" and "1,000" fail, as does any number outside
            // the int range.
            if (int.TryParse(Convert.ToString(PassedValue), out val)) {
                return true;
            }
            return false;
        }



    }
}
