/*
 * Delegate signatures for license events: adding a license, a message change given a file name,
 * and a tab change.
 */
using System;

namespace Quest.Toad.Map
{
    public delegate void AddLicense();

    public delegate void LicMessageChanged(string filename);

    public delegate void LicenseMessageChanged(string filename);

    public delegate void LicenseTabChanged(object sender, EventArgs e);
}
