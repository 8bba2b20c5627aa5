using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Markup;


namespace Ascom.Unite.Presentation
{
    /// <summary>
    /// A helper class that improves the Application.GetResourceStream,
    /// so it power to find the resource within the given assembly.
    /// It also contains some support for bitmaps and strings.
    /// </summary>
    public static class ResourceHelper
    {
        /// <summary>
        /// Default assembly used by the overloads that take no assembly name.
        /// </summary>
        private static string PresentationAssemblyName
        {
            get
            {
                return "Ascom.Unite.Presentation";
            }
	        
        }

        /// <summary>
        /// Gets the resource as a stream for the given assembly.
        /// Currently works for assemblies referenced by the main assembly
        /// and for the main assembly itself.
        /// </summary>
        /// <param name="relativeUri">The relative URI.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <returns></returns>
        public static Stream GetStream(Uri relativeUri, string assemblyName)
        {
            StreamResourceInfo streamResourceInfo = null;
            var relUri = relativeUri.ToString();

            // A URI that already names an assembly (as in "Name;component/path") is split at that
            // marker instead of being built from assemblyName.
            var assembly = relUri.IndexOf(";component/");

            if (assembly >= 0)
            {
                var assname = relUri.Substring(0, assembly);
                var subpath = relUri.Substring(assembly);

                // The ".WPF" variant of the named assembly is tried first, and the URI as given
                // only if that lookup throws.
                if (!assname.EndsWith(".WPF"))
                {
                    try
                    {
                        // For "Foo;component/a.png" this asks for "Foo.WPF;component/a.png".
                        streamResourceInfo = Application.GetResourceStream(new Uri(assname + ".WPF" + subpath, UriKind.Relative));
                    }
                    catch
                    {
                        try
                        {
                            // Reached only when the ".WPF" lookup throws; a lookup that returns
                            // null does not fall back.
                            streamResourceInfo = Application.GetResourceStream(relativeUri);
                        }
                        catch { }
                    }
                }
                else
                {
                    try
                    {
                        streamResourceInfo = Application.GetResourceStream(relativeUri);
                    }
                    catch { }
                }
            }
            else
            {
                try
                {
                    // A bare path is combined with assemblyName, adding ".WPF" when it is absent,
                    // so "Foo" and "a.png" give "Foo.WPF;component/a.png".
                    if (assemblyName.EndsWith(".WPF"))
                    {
                        streamResourceInfo = Application.GetResourceStream(new Uri(assemblyName + ";component/" + relativeUri, UriKind.Relative));
                    }
                    else
                    {
                        streamResourceInfo = Application.GetResourceStream(new Uri(assemblyName + ".WPF;component/" + relativeUri, UriKind.Relative));
                    }
                }
                catch
                {
                    try
                    {
                        // Falls back to the name exactly as given when the ".WPF" lookup throws.
                        streamResourceInfo = Application.GetResourceStream(new Uri(assemblyName + ";component/" + relativeUri, UriKind.Relative));
                    }
                    catch { }

                }
            }

            // All lookup failures are swallowed, so a missing resource gives null instead of an
            // exception.
            return streamResourceInfo != null ? streamResourceInfo.Stream : null;            
        }

        /// <summary>
        /// Gets the resource as a stream for the main assembly
        /// </summary>
        /// <param name="relativeUri">The relative URI.</param>
        /// <returns></returns>
        public static Stream GetStream(Uri relativeUri)
        {
            return GetStream(relativeUri, PresentationAssemblyName);
        }

        /// <summary>
        /// Gets a bitmap from the specified assembly.
        /// </summary>
        /// <param name="relativeUri">The relative URI.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <returns></returns>
        public static BitmapImage GetBitmap(Uri relativeUri, string assemblyName)
        {
            // The stream is disposed on return, so the image must have finished reading it during
            // EndInit.
            using (var stream = GetStream(relativeUri, assemblyName))
            {
				if (stream == null) return null;
                // Create source.
                BitmapImage bitmapImage = new BitmapImage();
                // BitmapImage.StreamSource must be in a BeginInit/EndInit block.
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = stream;
                // OnLoad makes EndInit read and decode the whole stream before the using
                // block closes it.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                return bitmapImage;
            }
        }

        /// <summary>
        /// Gets a bitmap for the main assembly
        /// </summary>
        /// <param name="relativeUri">The relative URI.</param>
        /// <returns></returns>
        public static BitmapImage GetBitmap(Uri relativeUri)
        {
            return GetBitmap(relativeUri, PresentationAssemblyName); ;
        }

        /// <summary>
        /// Gets a string from the specified assembly
        /// </summary>
        /// <param name="relativeUri">The relative URI.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <returns></returns>
        public static string GetString(Uri relativeUri, string assemblyName)
        {
            using (var stream = GetStream(relativeUri, assemblyName))
            {
				if (stream == null) return null;
                // Disposing the reader also closes the resource stream; the outer using then
                // disposes it again, which streams allow.
                using (StreamReader sr = new StreamReader(stream))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Gets a string for the main assembly
        /// </summary>
        /// <param name="relativeUri">The relative URI.</param>
        /// <returns></returns>
        public static string GetString(Uri relativeUri)
        {
            return GetString(relativeUri, PresentationAssemblyName);
        }

        /// <summary>
        /// Gets XAML UIElement or ResourceDictionary from the specified assembly.
        /// </summary>
        /// <param name="relativeUri">The relative URI.</param>
        /// <returns></returns>
        public static object GetXamlObject(Uri relativeUri, string assemblyName)
        {
            string xaml = GetString(relativeUri, assemblyName);
			if (xaml == null) return null;
            // The text is re-encoded as UTF-16 bytes, which XamlReader can detect from the content
            // and read back.
            var mStream = new MemoryStream(Encoding.Unicode.GetBytes(xaml));
            return XamlReader.Load(mStream);
        }

        /// <summary>
        /// Gets XAML object for the main assembly
        /// </summary>
        /// <param name="relativeUri">The relative URI.</param>
        /// <returns></returns>
        public static object GetXamlObject(Uri relativeUri)
        {
            return GetXamlObject(relativeUri, PresentationAssemblyName);

        }
    }
}
