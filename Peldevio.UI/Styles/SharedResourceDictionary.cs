using System;
using System.Collections.Generic;
using System.Windows;

namespace Peldevio.UI.Styles
{
    /// <summary>
    /// Словарь ресурсов, загружающий словарь с одним и тем же источником только один раз:
    /// повторные экземпляры подключают уже загруженный словарь.
    /// </summary>
    public class SharedResourceDictionary : ResourceDictionary
    {
        /// <summary>
        /// Static and keyed by the exact Uri, so the cache is shared by every instance for the life
        /// of the application.
        /// </summary>
        private static readonly Dictionary<Uri, ResourceDictionary> SharedDictionaries = new Dictionary<Uri, ResourceDictionary>();

        private Uri _sourceUri;

        /// <summary>
        /// Источник словаря.
        /// </summary>
        public new Uri Source
        {
            get { return _sourceUri; }
            set
            {
                _sourceUri = value;

                ResourceDictionary sharedDictionary;
                // A null Source throws, since Dictionary rejects null keys.
                if (SharedDictionaries.TryGetValue(value, out sharedDictionary))
                {
                    // Later instances merge the first loaded dictionary, so they share its
                    // resource objects instead of loading their own.
                    MergedDictionaries.Add(sharedDictionary);
                }
                else
                {
                    // The first instance with this Uri loads the resources itself and registers
                    // itself as the shared copy.
                    base.Source = value;
                    SharedDictionaries.Add(value, this);
                }
            }
        }
    }
}
