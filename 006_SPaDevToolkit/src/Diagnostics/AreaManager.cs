using System.Collections.Generic;
using System.Linq;
using Microsoft.SharePoint.Administration;

namespace SPaDevToolkit.Diagnostics
{
    /// <summary>
    /// Keeps the diagnostics areas and their categories in the farm's property bag, one property per area
    /// ("SPaDevToolkit.DiagnosticsArea.Name") holding its categories separated by ';'.
    /// </summary>
    public static class AreaManager
    {
        private const string AreaProperty = "SPaDevToolkit.DiagnosticsArea.";

        /// <summary>
        /// Adds the category to the area, making the area when it is missing; update saves the farm.
        /// </summary>
        public static void AddCategory(string areaName, string categoryName, bool update)
        {
            SPFarm farm = SPFarm.Local;
            List<string> categories = ((string)farm.Properties[AreaProperty + areaName] ?? string.Empty).Split(';').Where(c => c.Length > 0).ToList();
            if (!categories.Contains(categoryName))
                categories.Add(categoryName);
            farm.Properties[AreaProperty + areaName] = string.Join(";", categories.ToArray());
            if (update)
                farm.Update();
        }

        /// <summary>
        /// Removes the area and its categories from the farm.
        /// </summary>
        public static void RemoveArea(string areaName)
        {
            SPFarm farm = SPFarm.Local;
            farm.Properties.Remove(AreaProperty + areaName);
            farm.Update();
        }
    }
}
