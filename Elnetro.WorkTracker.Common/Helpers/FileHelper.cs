/*
 * Path helpers for the web app: turning a physical path back into an app-relative one, clearing a
 * folder, resolving an employee photo with a fallback image, and shrinking runs of dots.
 * MapPathReverse and GetEmployeePhoto need a current HttpContext.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Configuration;
using Elnetro.WorkTracker.UI.Resources;

namespace Elnetro.WorkTracker.Common.Helpers
{
    public static class FileHelper
    {
        public static string MapPathReverse(string fullServerPath)
        {
            // Removes the physical application root and adds "~\" in front; for example,
            // C:\site\img\a.png under root C:\site\ gives ~\img\a.png.
            return "~" + @"\" + fullServerPath.Replace(HttpContext.Current.Request.PhysicalApplicationPath, string.Empty);
        }

        public static void RemoveFolderContent(string folderPath)
        {
            // Deletes only the files directly inside the folder; subfolders and their contents are
            // kept.
            Array.ForEach(Directory.GetFiles(folderPath), File.Delete);
        }

        public static string GetEmployeePhoto(string photoName)
        {
            var folderPath = HttpContext.Current.Server.MapPath(string.Format(ConfigurationManager.AppSettings["EmployeeImagesFolder"]));
            var photoPath = Path.Combine(folderPath, EmployeeResources.AnonimousPhoto);
            var employeePhotoPath = photoPath;
            // An empty name or a missing file both fall back to the anonymous photo in the same
            // folder.
            if (!string.IsNullOrEmpty(photoName))
            {
                employeePhotoPath = Path.Combine(folderPath, photoName);
                if (!File.Exists(employeePhotoPath))
                {
                    employeePhotoPath = photoPath;
                }

            }

            return MapPathReverse(employeePhotoPath);
        }

        public static string RemoveParentDirectoryIndicators(string path)
        {
            // Any run of two or more dots becomes one, so "..\a" becomes ".\a" and "a...b" becomes
            // "a.b".
            var r = new Regex("[.]{2,}");

            return r.Replace(path, ".");
        }
    }
}
