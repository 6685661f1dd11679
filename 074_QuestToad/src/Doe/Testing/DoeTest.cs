/*
 * Saves and loads a test as a System.IO.Packaging package with separate parts. Controller info and
 * metadata are stored as XML, four SQL scripts as plain text, and a subclass adds its own parts
 * through LoadInternal and SaveInternal. LoadTest opens the file once just to read the controller
 * info and has that controller create the concrete test. It then reopens the file through Load,
 * which fills every property. Save writes the same set of parts and then calls SaveInternal before
 * the package closes, so subclass parts end up in the same package.
 */
using System;
using System.IO;
using System.IO.Packaging;

using Quest.Toad.Packaging;

namespace Quest.Toad.Doe.Testing
{
    public abstract class DoeTest
    {
        /// <summary>
        /// These fixed part paths are the file format, so renaming one breaks reading packages
        /// saved with the old path.
        /// </summary>
        private static readonly Uri ms_controllerUri = PackUriHelper.CreatePartUri(new Uri("/controller.xml", UriKind.Relative));
        private static readonly Uri ms_metadataUri = PackUriHelper.CreatePartUri(new Uri("/metadata.xml", UriKind.Relative));
        /// <summary>
        /// Each descriptor bundles a part Uri with the text/plain content type and Normal
        /// compression, which are used when writing. Reads need only the Uri.
        /// </summary>
        private static readonly PackageHelper.PackagePartDescriptor ms_baseScriptUri = new PackageHelper.PackagePartDescriptor(
            PackUriHelper.CreatePartUri(new Uri("/base_script.sql", UriKind.Relative)),
            "text/plain", CompressionOption.Normal);
        private static readonly PackageHelper.PackagePartDescriptor ms_changeScriptUri = new PackageHelper.PackagePartDescriptor(
            PackUriHelper.CreatePartUri(new Uri("/change_script.sql", UriKind.Relative)),
            "text/plain", CompressionOption.Normal);
        private static readonly PackageHelper.PackagePartDescriptor ms_originalBaseScriptUri = new PackageHelper.PackagePartDescriptor(
            PackUriHelper.CreatePartUri(new Uri("/base_script_original.sql", UriKind.Relative)),
            "text/plain", CompressionOption.Normal);
        private static readonly PackageHelper.PackagePartDescriptor ms_originalChangeScriptUri = new PackageHelper.PackagePartDescriptor(
            PackUriHelper.CreatePartUri(new Uri("/change_script_original.sql", UriKind.Relative)),
            "text/plain", CompressionOption.Normal);

        /// <summary>
        /// Both file-based Save overloads force this extension onto the saved file.
        /// </summary>
        public static readonly String FileExtension = ".doetestx";

        public static DoeTest LoadTest(String file)
        {
            var fi = new FileInfo(file);
            if(!fi.Exists)
            {
                throw new FileNotFoundException(String.Format("File '{0}' not found", fi.FullName), fi.FullName);
            }


            // ReadControllerInfo(String) opens and closes its own package, so the file is opened
            // twice. Failures here and in GetController are outside the try and propagate
            // unchanged.
            var controllerInfo = ReadControllerInfo(file);
            var controller = DoeTestController.GetController(controllerInfo);
            // The controller supplies the concrete subclass, so the later Load call reaches that
            // subclass's LoadInternal.
            DoeTest result = controller.CreateTest(null);
            try
            {
                result.Load(file);

                return result;
            }
            catch
            {
                var exception = new FileFormatException(String.Format("File '{0}' has unknown format", fi.FullName)) ;
                throw exception;
            }
        }

        private static void WriteControllerInfo(DoeTestControllerInfo value, Package package)
        {
            PackageHelper.WriteXmlPart(package, ms_controllerUri, value);
        }

        private static DoeTestControllerInfo ReadControllerInfo(Package package)
        {
            return PackageHelper.ReadXmlPart<DoeTestControllerInfo>(package, ms_controllerUri);
        }

        public static DoeTestControllerInfo ReadControllerInfo(String file)
        {
            using (var package = Package.Open(file))
            {
                return ReadControllerInfo(package);
            }
        }

        private static void WriteMetadata(DoeTestMetadata value, Package package)
        {
            PackageHelper.WriteXmlPart(package, ms_metadataUri, value);
        }

        private static DoeTestMetadata ReadMetadata(Package package)
        {
            return PackageHelper.ReadXmlPart<DoeTestMetadata>(package, ms_metadataUri);
        }

        public static DoeTestMetadata ReadMetadata(String file)
        {
            using (var package = Package.Open(file))
            {
                return ReadMetadata(package);
            }
        }

        private static void WriteBaseScript(String value, Package package)
        {
            PackageHelper.WritePart(package, ms_baseScriptUri, value, SerializeScript);
        }

        private static void WriteChangeScript(String value, Package package)
        {
            PackageHelper.WritePart(package, ms_changeScriptUri, value, SerializeScript);
        }

        private static void WriteOriginalBaseScript(String value, Package package)
        {
            PackageHelper.WritePart(package, ms_originalBaseScriptUri, value, SerializeScript);
        }

        private static void WriteOriginalChangeScript(String value, Package package)
        {
            PackageHelper.WritePart(package, ms_originalChangeScriptUri, value, SerializeScript);
        }

        /// <summary>
        /// Flush pushes the buffered text into the part stream. The writer is not disposed, because
        /// disposing it would also close that stream. A null script writes nothing, so it reads
        /// back as an empty string.
        /// </summary>
        private static void SerializeScript(Stream stream, String value)
        {
            var writer = new StreamWriter(stream);
            writer.Write(value);
            writer.Flush();
        }

        /// <summary>
        /// The read methods need only the Uri from each descriptor. The content type and
        /// compression apply only when writing.
        /// </summary>
        public static String ReadBaseScript(Package package)
        {
            return PackageHelper.ReadPart(package, ms_baseScriptUri.Uri, DeserializeScript);
        }

        public static String ReadChangeScript(Package package)
        {
            return PackageHelper.ReadPart(package, ms_changeScriptUri.Uri, DeserializeScript);
        }

        public static String ReadOriginalBaseScript(Package package)
        {
            return PackageHelper.ReadPart(package, ms_originalBaseScriptUri.Uri, DeserializeScript);
        }

        public static String ReadOriginalChangeScript(Package package)
        {
            return PackageHelper.ReadPart(package, ms_originalChangeScriptUri.Uri, DeserializeScript);
        }

        /// <summary>
        /// StreamReader detects a byte order mark and otherwise decodes as UTF-8, matching
        /// StreamWriter's default UTF-8 output.
        /// </summary>
        private static String DeserializeScript(Stream stream)
        {
            var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        DoeTestMetadata _metadata;

        protected DoeTest()
        {
            _metadata = new DoeTestMetadata();
        }

        /// <summary>
        /// Copies Name, a cloned metadata and the two current scripts. ControllerInfo and both
        /// original scripts are not copied and stay null.
        /// </summary>
        protected DoeTest(DoeTest original)
        {
            Name = original.Name;
            _metadata = original._metadata.Clone();
            BaseScript = original.BaseScript;
            ChangeScript = original.ChangeScript;
        }
        #region Properties
        public String Name
        {
            get;
            set;
        }

        /// <summary>
        /// Assigned only by Load or SetControllerInfo, and Save writes it back as the controller
        /// part.
        /// </summary>
        public DoeTestControllerInfo ControllerInfo
        {
            get;
            private set;
        }

        public DoeTestMetadata Metadata
        {
            get { return _metadata; }
        }

        public String BaseScript
        {
            get;
            set;
        }

        public String ChangeScript
        {
            get;
            set;
        }

        public String OriginalBaseScript
        {
            get;
            set;
        }

        public String OriginalChangeScript
        {
            get;
            set;
        }
        #endregion
        // Load and Save methods
        public void Load(String path)
        {
            // A null path and an empty path both raise ArgumentNullException.
            if (String.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Can't find project file", path);
            }
            // The test name comes from the file name, e.g. "C:\tests\smoke.doetestx" gives Name
            // "smoke".
            var projectName = Path.GetFileNameWithoutExtension(path);
            using (var stream = File.OpenRead(path))
            {
                Load(projectName, stream);
            }
        }

        /// <summary>
        /// Opens the package read-only over the caller's stream. It reads the parts in the same
        /// order Save writes them, and LoadInternal runs last while the package is still open.
        /// </summary>
        public void Load(String name, Stream stream)
        {
            if (ReferenceEquals(stream, null))
            {
                throw new ArgumentNullException("stream");
            }
            Name = name;
            using (var package = Package.Open(stream, FileMode.Open, FileAccess.Read))
            {
                ControllerInfo = ReadControllerInfo(package);
                _metadata = ReadMetadata(package);
                BaseScript = ReadBaseScript(package);
                ChangeScript = ReadChangeScript(package);
                OriginalBaseScript = ReadOriginalBaseScript(package);
                OriginalChangeScript = ReadOriginalChangeScript(package);
                LoadInternal(package);
            }
        }

        /// <summary>
        /// The file name comes from Name, e.g. Name "smoke" in "C:\tests" gives
        /// "C:\tests\smoke.doetestx". File.Create overwrites an existing file of that name.
        /// </summary>
        public String Save(String directoryPath)
        {
            if (String.IsNullOrEmpty(directoryPath))
            {
                throw new ArgumentNullException("directoryPath");
            }
            if (!Directory.Exists(directoryPath))
            {
                throw new DirectoryNotFoundException("Can't find directory for save project");
            }
            // Name becomes the file name, so an empty one would produce a file called only
            // ".doetestx".
            if (String.IsNullOrEmpty(Name))
            {
                throw new ApplicationException("Save project failed. Project's name is empty");
            }
            var path = Path.Combine(directoryPath, Name + FileExtension);
            using (var stream = File.Create(path))
            {
                Save(stream);
            }
            return path;
        }

        /// <summary>
        /// A path with another extension is redirected, e.g. "a.txt" is saved as "a.doetestx". An
        /// existing file is overwritten.
        /// </summary>
        public void Save(FileInfo file)
        {
            if (file.Extension != FileExtension)
            {
                file = new FileInfo(Path.ChangeExtension(file.FullName, FileExtension));
            }

            using (var stream = file.Create())
            {
                Save(stream);
            }
        }

        /// <summary>
        /// SaveInternal must run inside the using block, because disposing the package is what
        /// flushes the parts to the stream. The return value is Name, not a path.
        /// </summary>
        public String Save(Stream stream)
        {
            using (var package = Package.Open(stream, FileMode.OpenOrCreate))
            {
                WriteControllerInfo(ControllerInfo, package);
                WriteMetadata(_metadata, package);
                WriteBaseScript(BaseScript, package);
                WriteChangeScript(ChangeScript, package);
                WriteOriginalBaseScript(OriginalBaseScript, package);
                WriteOriginalChangeScript(OriginalChangeScript, package);
                SaveInternal(package);
            }
            return Name;
        }

        /// <summary>
        /// Lets code in the same assembly assign the controller, since the property setter is
        /// private.
        /// </summary>
        internal void SetControllerInfo(DoeTestControllerInfo info)
        {
            ControllerInfo = info;
        }

        /// <summary>
        /// Subclasses read and write their extra parts here, using the package that Load or Save
        /// already has open.
        /// </summary>
        protected abstract void LoadInternal(Package package);
        protected abstract void SaveInternal(Package package);
    }
}
