/*
 * Holds the add-in's shared objects in static fields and exposes them through static properties.
 * ThisAddIn and Factory can each be set only once: the first assignment stores the value, and any
 * later one throws NotSupportedException, even with the same value. Ribbons is built on its first
 * read from the factory's ribbon factory and then cached. Factory must therefore be assigned
 * before Ribbons is first read.
 */
using System;
using System.Diagnostics;
using Office = Microsoft.Office.Core;

namespace TelreTix
{
    
    
    /// <summary>
    ///   Provides programmatic access to the ThisAddIn, Factory, and ThisRibbonCollection objects in the application-level customizations. Use these to access global objects and events. 
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
    internal sealed class Globals
    {
        private static ThisAddIn _ThisAddIn;
        
        private static global::Microsoft.Office.Tools.Factory _factory;
        
        private static ThisRibbonCollection _ThisRibbonCollection;
        
        /// <summary>
        /// The private constructor blocks instances, so all access goes through the static members.
        /// </summary>
        private Globals()
        {
        }
        
        internal static ThisAddIn ThisAddIn
        {
            get
            {
                return _ThisAddIn;
            }
            set
            {
                // Assigning null while the field is unset leaves it unset, so a later non-null
                // assignment still succeeds.
                if ((_ThisAddIn == null))
                {
                    _ThisAddIn = value;
                }
                else
                {
                    throw new System.NotSupportedException();
                }
            }
        }
        
        internal static global::Microsoft.Office.Tools.Factory Factory
        {
            get
            {
                return _factory;
            }
            set
            {
                if ((_factory == null))
                {
                    _factory = value;
                }
                else
                {
                    throw new System.NotSupportedException();
                }
            }
        }
        
        internal static ThisRibbonCollection Ribbons
        {
            get
            {
                if ((_ThisRibbonCollection == null))
                {
                    // If Factory was never set, this call throws NullReferenceException and
                    // nothing is cached.
                    _ThisRibbonCollection = new ThisRibbonCollection(_factory.GetRibbonFactory());
                }
                return _ThisRibbonCollection;
            }
        }
    }
}
