/*
 * Builds a single tree of facility groups from facility definition files under the lazily loaded
 * plugin directory and answers path lookups against it. Every public lookup calls CheckInit first.
 * The first call checks that licensing has been set up, creates the root group and loads every
 * matching file recursively, including files for the current UI culture. Plain XML files are read
 * directly, packaged files are unpacked first, and bad files are reported and skipped.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Security.Cryptography;
using System.Threading;

using Quest.Toad.Exceptions;
using Quest.Toad.Notification;
using Quest.Toad.Map;
using Quest.Toad.Util.Facilities;

namespace Quest.Toad.Util
{
    public sealed class FacilityFactory
    {
        #region Construction
        /// <summary>
        /// Private constructor: the class is used only through its static members.
        /// </summary>
        private FacilityFactory()
        {
        }
        #endregion

        #region Public interface

        public static FacilityGroup[] GetGroups()
        {
            CheckInit();

            return rootGroup.GetGroups();
        }

        public static FacilityGroup[] GetGroups(string groupPath)
        {
            CheckInit();

            return rootGroup.GetGroups(groupPath);
        }


        /// <summary>
        /// Returns the first group that matches the path, or null when none does.
        /// </summary>
        public static FacilityGroup GetGroup(string groupPath)
        {
            FacilityGroup[] groups = GetGroups(groupPath);

            if (groups.Length > 0)
            {
                return groups[0];
            }

            return null;
        }


        public static Facility[] GetFacilities(string facilityPath)
        {
            CheckInit();

            return rootGroup.GetFacilities(facilityPath);
        }

        /// <summary>
        /// Returns the first matching facility, or null when none matches.
        /// </summary>
        public static Facility GetFacility(string facilityPath)
        {
            Facility[] facilities  = GetFacilities(facilityPath);

            if (facilities.Length > 0)
            {
                return facilities[0];
            }

            return null;
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Becomes null after a successful initialization, which later calls use to skip locking.
        /// </summary>
        static object initLock = new object();

        /// <summary>
        /// Ensures initialization of the factory
        /// </summary>
        static void CheckInit()
        {
            // Copied to a local so that the null check and the lock use the same object even after
            // another thread clears the field.
            object lockObject = initLock;

            if (lockObject != null)
            {
                lock(lockObject)
                {    
                    if (rootGroup == null)
                    {
                        if (!Global.InDesignMode)
                        {
                            // Outside design mode, loading before licensing is set up throws;
                            // initLock stays set in that case, so a later call tries again.
                            if (!MapValidation.IsInitialized())
                            {
                                throw new Exception("Tried initializing facilities before licensing was setup");
                            }
                        }

                        rootGroup = new FacilityGroup();

                        LoadFacilities(Global.LazyLoadedPluginDirectory);
                    }

                    // Cleared once rootGroup exists, so later calls skip both the lock and the
                    // check.
                    initLock = null;
                }
            }
        }


        static void LoadFacilityFile(string filename)
        {
            FileInfo fi = new FileInfo(filename);

            // A missing file is silently skipped; the per-culture lookups below depend on this,
            // since most of those files need not exist.
            if (!fi.Exists)
            {
                return;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                XmlTextReader xmlReader;
                bool bPackaged = false;

                // Files with a .pck extension are unpacked into memory with
                // Encryption.UnpackageFile before parsing, and their groups are loaded with the
                // packaged flag set.
                if (filename.ToLower().EndsWith(".pck"))
                {
                    bPackaged = true;

                    byte[] data = Quest.Toad.Util.Encryption.UnpackageFile(filename, "<DSAKeyValue><P>/r6FTnGTbt8liKrdzNgDIV5amIBFEM8Yq41CXlMvz27A9sNmSgdn1k5gDe5z6CUM/ocaZs/B4a8DV11oYftV4lkxbDvpwYlMj0DeBPryN/smSJ+7Buh52+0/d5N3+0qQWETH2bI0XYRj9IkuED8SQULtTTTSr5HKkMWCxTWFVEU=</P><Q>4dEA1suHW0hXSiGCvFlFqQdypYs=</Q><G>Slymw0z7AwmJpE1Uxqtuaf1ZZruOV9o+BjIuDzrip87t4tI+zeUn+v4Up8AmmbZkKkVJlhyXrq0hpGc2FHZxxTmNQNt04/CL7mPprz/z5Gjeb6CVruPy+bBicwRFvQ7Edf6e+BnzqJ9CH+9+HK16ngOkNKZm6sE9gR4PcNL7v30=</G><Y>UuvzAnXGxzPSLznBRB/oEf6yjP2Pw2gUI5JOc820Fr7CxsvEDXrup9FXHKFScgaOQpSsRE6BjJal4s8NFUbXjFW9X96Dsc/MagveKo9Fhk41U7diP9FEzuiW05hhQ75Sm4RHsZE+ciS5Dun59/2WlLDavGxTCdPeL6j9v7TnOIg=</Y><J>AAAAASDLXs7FBPitl1go7CA6vfjfxT15613mH0lvN1swPpWA9jxDdiPoVFlk+T4q3x4dae4MC3NtMUE2aw0wX3oPYHKZcTARMo4ttQP/3KEw0f7pESJviXBCpL8HTSqumutjPac/BszG+ietbQBtTA==</J><Seed>BD8sHzlUhqmuexIa3MW3UXXb/VQ=</Seed><PgenCounter>ASo=</PgenCounter></DSAKeyValue>");
                    xmlReader = new XmlTextReader(new MemoryStream(data));
                }
                else
                {
                    xmlReader = new XmlTextReader(filename);
                }

                // With no resolver set, external resources such as DTDs are not fetched while
                // parsing.
                xmlReader.XmlResolver = null;

                doc.Load(xmlReader);

                // The root element must be named "Facilities"; any other root is reported as an
                // invalid file.
                if (doc.DocumentElement.Name != "Facilities")
                {
                    throw new Exception(Global.GetString(typeof(FacilityFactory), "InvalidRootTag", doc.DocumentElement.Name));
                }                

                rootGroup.LoadGroup(doc.DocumentElement, fi.DirectoryName, bPackaged);
            }
            catch (Exception x)
            {
                NotificationManager.Exception(null, new BaseException(String.Format("Invalid facility file {0}", filename), x));
            }

        }

        /// <summary>
        /// Loads all facilities files in the given directory. Recurses into subdirectories.
        /// </summary>
        static void LoadFacilities(string directory)
        {
            try
            {
                // For a culture name such as "de-DE", langShort is "de" and langLong is "de-DE". A
                // name with no hyphen, such as "en", gives langShort null, so only the full-name
                // variant is tried.
                string langShort, langLong = Thread.CurrentThread.CurrentUICulture.Name;
                string add;
                DirectoryInfo di;
                string plainTextExt = ".facilities.xml";
                string compressedExt = ".facilities.pck";
                if (langLong == null ||
                    langLong.IndexOf('-') < 0)
                {
                    langShort = null;
                }
                else
                {
                    langShort = langLong.Substring(0, langLong.IndexOf('-'));
                }
                di = new DirectoryInfo(directory);

                foreach (FileInfo fi in di.GetFiles())
                {
                    add = fi.Name.ToLower();
                    if (add.EndsWith(plainTextExt) || add.EndsWith(compressedExt))
                    {
                        // Both extensions are the same length (15 characters), so one length
                        // strips either one: "Foo.facilities.pck" gives the base name "Foo".
                        string baseName = fi.Name.Substring(0, add.Length - plainTextExt.Length);
                        LoadFacilityFile(fi.FullName);
                        if (langShort != null)
                        {
                            // For "Foo" in directory D under "de-DE", this loads
                            // D\de\Foo.facilities.de.xml and .pck, then
                            // D\de-DE\Foo.facilities.de-DE.xml and .pck. Localized names do not
                            // end in ".facilities.xml", so when the loop reaches those
                            // subdirectories it does not load them a second time.
                            string trailing = Path.Combine(Path.Combine( directory, langShort), baseName + ".facilities." + langShort);
                            LoadFacilityFile(trailing + ".xml");
                            LoadFacilityFile(trailing + ".pck");
                        }
                        if (langLong != null)
                        {
                            string trailing = Path.Combine( Path.Combine( directory, langLong), baseName + ".facilities." + langLong);
                            LoadFacilityFile(trailing + ".xml");
                            LoadFacilityFile(trailing + ".pck");
                        }
                    }
                }

                // Recurses into every subdirectory, including the culture folders.
                foreach (string dir in Directory.GetDirectories(directory))
                {
                    LoadFacilities(dir);
                }
            }
            catch (DirectoryNotFoundException)
            {
                // don't worry about it if it doesn't exist.  
            }
        }
        #endregion

        #region Implementation
        static FacilityGroup rootGroup;


        #endregion
    }
}
