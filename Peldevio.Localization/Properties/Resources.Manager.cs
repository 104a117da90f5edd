#pragma warning disable 1591

namespace Peldevio.Localization.Properties {
    using System.Globalization;
    using System.Resources;
    
    
    /// <summary>
    ///   The header part of the strongly-typed resource class: the resource manager and the culture that every accessor reads with.
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        /// Built on first use without a lock, so concurrent first calls may each create a manager;
        /// the last assignment is the one kept.
        /// </summary>
        private static ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null until set, and then lookups use the thread's current UI culture.
        /// </summary>
        private static CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        public static ResourceManager ResourceManager {
            get {
                if (ReferenceEquals(resourceMan, null)) {
                    resourceMan = new ResourceManager("Peldevio.Localization.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        public static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    }
}
