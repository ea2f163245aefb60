namespace NinjaTrader.Custom {
    using System.Globalization;
    using System.Resources;
    
    /// <summary>
    /// The part of Resource that the getters read: the manager over the texts embedded from
    /// Resource.resx, and the culture that they are looked up in.
    /// </summary>
    public partial class Resource {
        
        private static ResourceManager resourceMan;
        
        /// <summary>
        /// Null, so that lookups use the thread's current UI culture.
        /// </summary>
        private static CultureInfo resourceCulture = null;
        
        public static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("NinjaTrader.Custom.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
