/*
 * Adds one extra part to the base test package: the Steps object, stored in binary form at
 * /steps.frmbin. The base class calls LoadInternal and SaveInternal after handling its own parts,
 * while the same package is still open.
 */
using System;
using System.IO.Packaging;
using Quest.Toad.Doe.Testing.Scripting;

using Quest.Toad.Packaging;

namespace Quest.Toad.Doe.Testing.Changes
{
    public class TestChangesDoeTest : DoeTest
    {
        public TestObjectChanges Steps
        {
            get;
            set;
        }

        /// <summary>
        /// Renaming this part path would stop packages saved under the old name from loading.
        /// </summary>
        private static readonly Uri ms_stepsUri = PackUriHelper.CreatePartUri(new Uri("/steps.frmbin", UriKind.Relative));

        #region Implementation
        private static void WriteSteps(TestObjectChanges value, Package package)
        {
            PackageHelper.WriteFormatterBinaryPart(package, ms_stepsUri, value);
        }

        private static TestObjectChanges ReadSteps(Package package)
        {
            return PackageHelper.ReadFormatterBinaryPart<TestObjectChanges>(package, ms_stepsUri);
        }
        #endregion


        protected override void LoadInternal(Package package)
        {
            Steps = ReadSteps(package);
        }

        protected override void SaveInternal(Package package)
        {
            WriteSteps(Steps, package);
        }
    }
}
