/*
 * Finds an assembly already loaded in the current AppDomain by its simple name and reads resources
 * from it. It returns either a stream through a ResourceManager or an embedded image through the
 * assembly's manifest resource stream.
 */
using System;
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Controls;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;

namespace WorkItemVisualization.Controls.QueryEditorControl
{
    internal static class ResourceHelper
    {

        /// <summary>
        /// Only the first loaded assembly whose simple name matches is searched, and null is
        /// returned when none matches.
        /// </summary>
        public static Stream GetStreamFromResource(string assemblyName, string resourceName, string fileName)
        {

            ResourceManager rm;
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (Assembly a in assemblies)
            {
                if (GetAssemblyName(a.FullName) == assemblyName)
                {
                    rm = new ResourceManager(resourceName, a);
                    return rm.GetStream(fileName);
                }
            }

            return null;
        }

        public static System.Drawing.Image GetBitmapResource(string assemblyName, string resourceName)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (Assembly a in assemblies)
            {
                if (GetAssemblyName(a.FullName) == assemblyName)
                {
                    var s = a.GetManifestResourceStream(resourceName);
                    return System.Drawing.Image.FromStream(s);
                }
            }

            return null;
        }

        /// <summary>
        /// Keeps the text before the first comma, so "Sample.Controls, Culture=neutral" gives
        /// "Sample.Controls"; a name without commas is returned whole.
        /// </summary>
        static string GetAssemblyName(string fullName)
        {
            var parts = fullName.Split(new char[]{','});
            return parts[0];
        }
    }

}
