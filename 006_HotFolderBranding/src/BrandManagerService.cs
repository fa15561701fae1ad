/*
 * Resolves resource files and folders for the configured brand. The constructor runs on first
 * access to Instance. It reads the brand from Branding.json, then walks every Brand.* folder under
 * the working directory and indexes its files and subfolders by brand-prefixed name. GetResFile
 * and GetResDir look up a brand-specific entry first, then an unprefixed one, and finally fall
 * back to the path as given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HotFolder.Branding.Enums;
using HotFolder.Branding.Models;
using Newtonsoft.Json;

namespace HotFolder.Branding
{
    public sealed class BrandManagerService : IBrandManagerService
    {
        private readonly BrandingModel _brandModel;
        private readonly Dictionary<string, DirectoryInfo> _directoryResources;
        private readonly Dictionary<string, FileInfo> _fileResources;
        private readonly string RootDirectory;

        private BrandManagerService()
        {
            // Looks in the working directory first, then in a fixed relative Debug path; if
            // neither exists the brand stays Default.
            var path = File.Exists("Branding.json") ? "Branding.json" : @"../../../../Debug/" + "Branding.json";
            if (File.Exists(path))
            {
                var content = File.ReadAllText(path);
                // If the JSON has no Brand property, Newtonsoft leaves it at 0, which is
                // Brands.Default.
                _brandModel = JsonConvert.DeserializeObject<BrandingModel>(content);
            }
            else
            {
                _brandModel = new BrandingModel
                {
                    Brand = Brands.Default
                };
            }

            // Case-insensitive keys let a lookup for IAM.logo.png match an entry indexed from a
            // Brand.iam folder.
            var cmpr = StringComparer.OrdinalIgnoreCase;
            _fileResources = new Dictionary<string, FileInfo>(cmpr);
            _directoryResources = new Dictionary<string, DirectoryInfo>(cmpr);

            var rootDirInfo = new DirectoryInfo("./");
            RootDirectory = rootDirInfo.FullName;

            // Only top-level folders named Brand.* are scanned, so files lying directly in the
            // root are never indexed.
            var branches = rootDirInfo.GetDirectories("Brand.*");
            foreach (var branch in branches)
            {
                GetFiles(branch);
            }

            foreach (var branch in branches)
            {
                GetDirectories(branch);
            }
        }

        public DirectoryInfo GetResDir(string dirName)
        {
            if (string.IsNullOrWhiteSpace(dirName))
            {
                return null;
            }

            var dirInfo = new DirectoryInfo(dirName);

            if (_brandModel.Brand != Brands.Default)
            {
                // Only the last path segment is used: with brand IAM, dirName img/icons gives the
                // key IAM.icons.
                if (_directoryResources.TryGetValue($"{_brandModel.Brand}.{dirInfo.Name}", out var brandDir))
                {
                    return brandDir;
                }

                // Falls back to an entry indexed without a brand prefix.
                if (_directoryResources.TryGetValue(dirInfo.Name ?? "", out var resDir))
                {
                    return resDir;
                }
            }

            // With the Default brand the index is never consulted, and the path is taken as given,
            // relative to the working directory.
            return dirInfo.Exists ? dirInfo : null;
        }

        public FileInfo GetResFile(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return null;
            }

            if (_brandModel.Brand != Brands.Default)
            {
                // Only the file name is used, so same-named files in different subfolders of one
                // brand share a key and the first one indexed wins.
                if (_fileResources.TryGetValue($"{_brandModel.Brand}.{Path.GetFileName(fileName)}", out var brandFile))
                {
                    return brandFile;
                }

                if (_fileResources.TryGetValue(Path.GetFileName(fileName) ?? "", out var resFile))
                {
                    return resFile;
                }
            }

            return File.Exists(fileName) ? new FileInfo(fileName) : null;
        }

        /// <summary>
        /// Built during type initialization, so the disk scan runs once; an exception there
        /// surfaces as a TypeInitializationException.
        /// </summary>
        public static IBrandManagerService Instance { get; } = new BrandManagerService();

        private void GetDirectories(DirectoryInfo dir)
        {
            var dirs = dir.GetDirectories();

            foreach (var t in dirs)
            {
                var dirName = t.FullName.Replace(RootDirectory, "");

                string dirKey;
                if (dirName.ToLowerInvariant().Contains("brand."))
                {
                    // The first segment of the root-relative path is the Brand.* folder name:
                    // Brand.IAM with subfolder icons gives IAM.icons, and Brand.A.B gives
                    // A.B.icons.
                    var dirs2 = dirName.Split(Path.DirectorySeparatorChar)[0].Split('.');
                    if (dirs2.Length == 2)
                    {
                        dirKey = dirs2[1] + "." + t.Name;
                    }
                    else
                    {
                        dirKey = dirs2[1] + "." + dirs2[2] + "." + t.Name;
                    }
                }
                else
                {
                    dirKey = t.Name;
                }

                // A duplicate key keeps the first folder found; later ones are skipped.
                if (!_directoryResources.TryGetValue(dirKey, out _))
                {
                    _directoryResources.Add(dirKey, t);
                }
            }

            // Recurses so that folders at any depth are indexed by their own name alone.
            foreach (var d in dir.GetDirectories())
            {
                GetDirectories(d);
            }
        }

        /// <summary>
        /// Uses the same key scheme as GetDirectories, applied to files: Brand.IAM/img/logo.png is
        /// stored as IAM.logo.png.
        /// </summary>
        private void GetFiles(DirectoryInfo dir)
        {
            var files = dir.GetFiles();

            foreach (var t in files)
            {
                var dirName = t.FullName.Replace(RootDirectory, "");

                string dirKey;
                if (dirName.ToLowerInvariant().Contains("brand."))
                {
                    var dirs = dirName.Split(Path.DirectorySeparatorChar)[0].Split('.');
                    if (dirs.Length == 2)
                    {
                        dirKey = dirs[1] + "." + t.Name;
                    }
                    else
                    {
                        dirKey = dirs[1] + "." + dirs[2] + "." + t.Name;
                    }
                }
                else
                {
                    dirKey = t.Name;
                }

                if (!_fileResources.TryGetValue(dirKey, out _))
                {
                    _fileResources.Add(dirKey, t);
                }
            }

            foreach (var d in dir.GetDirectories())
            {
                GetFiles(d);
            }
        }
    }
}
