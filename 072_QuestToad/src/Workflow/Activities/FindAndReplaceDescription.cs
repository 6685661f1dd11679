/*
 * Serializable settings for one find-and-replace operation, edited in a property grid. It holds
 * the text to find and a replacement given as a string, a file or a variable, plus a source file
 * and a destination folder and name. It also holds a suffix for unique names and move and
 * overwrite flags. Setting the source can fill in the destination name, and DestinationPath
 * combines the folder and name. Parent links back to the owning list.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
    [Serializable()]
    public sealed class FindAndReplaceDescription
    {
        bool move;
        string description = String.Empty;
        string destinationFolder = String.Empty;
        string destinationFileName = String.Empty;
        string sourceFileName = String.Empty;
        /// <summary>
        /// Overwriting is allowed by default, while Move defaults to false, so the source file is
        /// kept.
        /// </summary>
        bool overwrite = true;
        string suffix = String.Empty;
        string find = String.Empty;
        string replace = String.Empty;
        string replaceVar = String.Empty;
        string replaceFile = String.Empty;
        
        [Category("Find and Replace"),
         PropertyOrder(1),
         Description("Please specify text to find"),
         DisplayName("Find"),
         Browsable(true),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Find
        {
            get
            {
                return find;
            }
            set
            {
                find = value;
            }
        }

        [Category("Find and Replace"),
         Editor(typeof(MultilineStringEditor), typeof(UITypeEditor)),
         PropertyOrder(2),
         Description("Please specify replace value"),
         DisplayName("Replace String"),
         Browsable(true),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Replace
        {
            get
            {
                return replace;
            }
            set
            {
                replace = value;
            }
        }
     
        [Category("Find and Replace"),
         Editor(typeof(SelectFileEditor), typeof(UITypeEditor)),
         PropertyOrder(3),
         Description("Please specify replace file"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
         Browsable(true),
         DisplayName("Replace File")]
        public string ReplaceFile
        {
            get
            {
                return replaceFile;
            }
            set
            {
                replaceFile = value;
            }
        }

        [Category("Find and Replace"),
         Editor(typeof(VariableEditor), typeof(UITypeEditor)),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
         Description("Please specify replace variable"),
         DisplayName("Replace Variable"),
         Browsable(true),
         PropertyOrder(4)]
        public string ReplaceVar
        {
            get
            {
                return replaceVar;
            }
            set
            {
                replaceVar = value;
            }
        }

        [PropertyOrder(1),
         DisplayName("Description"),
         Description("Please specify operation description"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
         Browsable(true)]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        [PropertyOrder(2),
         DisplayName("Source File"),
         Description("Please specify source file"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
         Browsable(true),
         Editor(typeof(SelectFileEditor), typeof (UITypeEditor))]
        public string SourceFileName
        {
            get
            {
                return sourceFileName;
            }
            // The destination name is filled from the source only when it is still empty and the
            // source has no "?" or "*" wildcard. For example, "C:\in\a.txt" sets
            // DestinationFileName to "a.txt", while "C:\in\*.txt" leaves it unset. An existing
            // destination name is never replaced.
            set
            {
                sourceFileName = value;

                //assume destination file name equals to the source file name
                if (!sourceFileName.Contains("?")  //do not do this for files with template in it
                    && !sourceFileName.Contains("*")
                    && (String.IsNullOrEmpty(DestinationFileName)) )
                {
                    DestinationFileName = sourceFileName;
                }
            }
        }
        [PropertyOrder(3),
         DisplayName("Copy to Folder"),
         Description("Please specify destinaton folder name"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
         Browsable(true),
         Editor(typeof(SelectFolderEditor), typeof(UITypeEditor))]
        public string DestinationFolder
        {
            get
            {
                return destinationFolder;
            }
            set
            {
                destinationFolder = value;
            }
        }

        [PropertyOrder(4),
         DisplayName("Copy Name"),
         Description("Please specify destinaton file name"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
         Browsable(true),
         Editor(typeof(SelectFileEditor), typeof ( UITypeEditor))]
        public string DestinationFileName
        {
            get
            {
                return destinationFileName;
            }
            // Any directory part is dropped, so "C:\x\b.txt" is stored as "b.txt", and
            // DestinationFolder alone decides the location.
            set
            {
                //have only file name
                destinationFileName = Path.GetFileName(value);
            }
        }

        [PropertyOrder(5),
        Description("Please specify file suffix; suffix is used to generate unique name"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true),
        Editor(typeof(SuffixPropertyEditor), typeof(UITypeEditor))]
        public string Suffix
        {
            get
            {
                return suffix;
            }
            set
            {
                suffix = value;
            }
        }
  
        [PropertyOrder(6),
         Description("True if the source file will be deleted; otherwise, False"),
         Browsable(true)]
        public bool Move
        {
            get
            {
                return move;
            }
            set
            {
                move = value;
            }
        }

        [PropertyOrder(7),
         Browsable(true),
         Description("True if the destination file can be overwritten; otherwise, False"),
         DisplayName("Overwrite?")]
        public bool Overwrite
        {
            get
            {
                return overwrite;
            }
            set
            {
                overwrite = value;
            }
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DestinationPath
        {
            // For example, folder "D:\out" and name "a.txt" give "D:\out\a.txt". With an empty
            // folder, the result is just "a.txt".
            get
            {
                return Path.Combine(DestinationFolder, DestinationFileName);
            }
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FindAndReplaceDescriptionList Parent
        {
            // Back-reference to the owning list. It is hidden from the property grid and from
            // designer serialization.
            get;
            set;
        }

        public FindAndReplaceDescription()
        {
        }

        public FindAndReplaceDescription(string descr)
        {
            description = descr;
        }
    }
}
