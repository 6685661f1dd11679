/*
 * Holds a tree of facility groups built from XML, where each node keeps its child groups and
 * facilities keyed by address. LoadGroup reads a group element's attributes and recurses into
 * nested Group elements, merging any whose type and name are already present. It adds Facility
 * elements only when MapResolver.CheckEntry accepts their path. Slash-separated "Type:Name" path
 * strings query the tree through GetGroups(path) and GetFacilities(path), and most of their
 * results are sorted with CompareTo, which orders by ancestry before address. The parameterless
 * constructor builds the root, which has a null Path and is marked Default.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Xml;
using Quest.Toad.Map;

namespace Quest.Toad.Util.Facilities
{
    public sealed class FacilityGroup : IComparable
    {
        /// <summary>
        /// Children are keyed by address, so a second Group or Facility element with the same type
        /// and name merges into the first instead of being added again.
        /// </summary>
        private Dictionary<FacilityAddress, FacilityGroup> groups = new Dictionary<FacilityAddress, FacilityGroup>();
        private Dictionary<FacilityAddress, Facility> facilities = new Dictionary<FacilityAddress, Facility>();
        private FacilityGroup parent;

        private FacilityAddress address;
        private string description;
        private bool isDefault;
        public FacilityAddress Address
        {
            get { return address; }
        }

        public string Name
        {
            get { return this.address.Name; }
        }

        public string Type
        {
            get { return this.address.Type; }
        }

        public bool Default
        {
            get { return this.isDefault; }
        }

        public FacilityGroup Parent
        {
            get { return this.parent; }
        }

        /// <summary>
        /// The root yields null and its direct children omit the root, so for root -&gt;
        /// ("Region","North") -&gt; ("Site","X") the inner group's path is "Region:North/Site:X".
        /// </summary>
        public String Path
        {
            get
            {
                if (parent == null)
                    return null;
                else if (parent.parent == null)
                    return address.Type + ":" + address.Name;
                else
                    return parent.Path + "/" + address.Type + ":" + address.Name;
            }
        }

        public FacilityGroup[] GetGroups()
        {
            FacilityGroup[] ret = new FacilityGroup[groups.Count];
            int i = 0;
            foreach (FacilityGroup o in groups.Values)
                ret[i++] = o;
            return ret;            
        }

        public Facility[] GetFacilities()
        {
            Facility[] ret = new Facility[facilities.Count];
            int i = 0;
            foreach (Facility o in facilities.Values)
                ret[i++] = o;
            return ret;
        }


        /// <summary>
        /// Falls back to the address name when no Description attribute was loaded.
        /// </summary>
        public string Description
        {
            get
            {
                if (description == null)
                    return address.Name;
                else
                    return description;
            }
        }


        public FacilityGroup[] GetGroupsByType(string type)
        {
            ArrayList tmp = new ArrayList();
            foreach (FacilityGroup group in groups.Values)
                if (group.Type == type)
                    tmp.Add(group);
            return (FacilityGroup[])tmp.ToArray(typeof(FacilityGroup));
        }

        /// <summary>
        /// Unlike GetGroupsByType, this sorts its result, using Facility's own comparison.
        /// </summary>
        public Facility[] GetFacilitiesByType(string type)
        {
            ArrayList tmp = new ArrayList();
            foreach (Facility ds in facilities.Values)
                if (ds.Type == type)
                    tmp.Add(ds);
            tmp.Sort();
            return (Facility[])tmp.ToArray(typeof(Facility));
        }

        /// <summary>
        /// Returns the first facility flagged Default in dictionary enumeration order, otherwise
        /// the first facility enumerated, or null when the group has none.
        /// </summary>
        public Facility GetDefaultFacility(string type)
        {
            Facility last = null;

            foreach (Facility ds in facilities.Values)
            {
                if (ds.Default)
                    return ds;
                if (last == null)
                    last = ds;
            }

            return last;
        }

        /// <summary>
        /// Same selection as GetDefaultFacility, applied to the direct child groups.
        /// </summary>
        public FacilityGroup GetDefaultGroup(string type)
        {
            FacilityGroup last = null;            

            foreach (FacilityGroup ds in groups.Values)
            {
                if (ds.Default)
                    return ds;
                if (last == null)
                    last = ds;
            }

            return last;
        }

        /// <summary>
        /// Depth-first and pre-order: each group is appended before its own descendants, giving
        /// every group below this one.
        /// </summary>
        private void GetAllGroups(List<FacilityGroup> ret)
        {
            foreach (FacilityGroup g in groups.Values)
            {
                ret.Add(g);
                if (g.groups.Count > 0)
                    g.GetAllGroups(ret);
            }
        }

        /// <summary>
        /// Resolves one segment per call and recurses on the rest, so "Region/Site:X" takes every
        /// child of type Region and then each one's child Site:X.
        /// </summary>
        public FacilityGroup[] GetGroups(string path)
        {
            // Common case for * - optimized
            if (path == "*")
            {
                List<FacilityGroup> ret = new List<FacilityGroup>();
                GetAllGroups(ret);
                ret.Sort();
                return ret.ToArray();
            }
            // Splits at the first slash, so postGroup carries all remaining segments to the
            // recursive call.
            int pos = path.IndexOf('/');
            string group;
            string postGroup = null;
            if (pos >= 0)
            {
                group = path.Substring(0, pos);
                postGroup = path.Substring(pos + 1);
            }
            else
                group = path;

            // A colon means an exact Type:Name lookup, and the name "Default" selects the default
            // child. A bare type filters by type, and an empty segment takes every direct child.
            pos = group.IndexOf(':');
            FacilityGroup[] grps;
            if (pos >= 0)
            {
                FacilityGroup grp = GetGroup(group.Substring(0, pos), group.Substring(pos + 1));
                if (grp != null)
                    grps = new FacilityGroup[] { grp };
                else
                    grps = new FacilityGroup[0];
            }
            else if (group.Length > 0)
            {
                // GetGroupsByType returns dictionary order, so a final type-only segment yields
                // unsorted groups.
                grps = GetGroupsByType(group);
            }
            else
            {
                var ret = new List<FacilityGroup>();
                ret.AddRange(groups.Values);
                ret.Sort();
                grps = ret.ToArray();
            }
            // Results from several matched groups are merged and sorted together, so the output is
            // ordered by ancestry rather than by match.
            if (postGroup != null)
            {
                List<FacilityGroup> ret = new List<FacilityGroup>();
                foreach (FacilityGroup grp in grps)
                    ret.AddRange(grp.GetGroups(postGroup));
                ret.Sort();
                return ret.ToArray();
            }
            else
                return grps;
        }

        /// <summary>
        /// Splits at the last slash: the prefix selects groups through GetGroups, and the final
        /// segment selects facilities within them. For example, "Region:North/Pump" gives every
        /// Pump-type facility of group Region:North.
        /// </summary>
        public Facility[] GetFacilities(string path)
        {
            int pos = path.LastIndexOf('/');
            FacilityGroup[] grps;
            string facPath;
            if (pos >= 0)
            {
                grps = GetGroups(path.Substring(0, pos));
                facPath = path.Substring(pos + 1);
            }
            else
            {
                // Without a slash, only this group's own facilities are searched.
                grps = new FacilityGroup[] { this };
                facPath = path;
            }

            List<Facility> ret = new List<Facility>();
            // An empty final segment, as in "Region:North/", returns all facilities of the matched
            // groups.
            if (facPath.Length == 0)
            {
                foreach (FacilityGroup grp in grps)
                    ret.AddRange(grp.GetFacilities());
            }
            else
            {
                pos = facPath.IndexOf(':');
                foreach (FacilityGroup grp in grps)
                {
                    if (pos >= 0)
                    {
                        Facility tmp = grp.GetFacility(facPath.Substring(0, pos), facPath.Substring(pos + 1));
                        if (tmp != null)
                            ret.Add(tmp);
                    }
                    else
                        ret.AddRange(grp.GetFacilitiesByType(facPath));
                }
            }
            ret.Sort();
            return ret.ToArray();

        }

        public FacilityGroup GetGroup(FacilityAddress address)
        {
            // The name "Default" is reserved and never matched literally; it picks the default
            // child group instead.
            if (address.Name == "Default")
                return GetDefaultGroup(address.Type);

            // Linear scan of direct children only; deeper groups are reached through
            // GetGroups(path).
            foreach (FacilityGroup group in groups.Values)
                if (group.Address == address)
                    return group;

            return null;
        }

        public FacilityGroup GetGroup(string type, string name)
        {
            return GetGroup(new FacilityAddress(type, name));
        }

        public Facility GetFacility(FacilityAddress address)
        {
            // As with groups, the name "Default" picks the default facility instead of an exact
            // match.
            if (address.Name == "Default")
                return GetDefaultFacility(address.Type);
            foreach (Facility facility in facilities.Values)
                if (facility.Address == address)
                    return facility;

            return null;
        }

        public Facility GetFacility(string type, string name)
        {
            return GetFacility(new FacilityAddress(type, name));
        }

        /// <summary>
        /// Root node: null type and name, and Default so it is chosen when nothing else is marked.
        /// </summary>
        public FacilityGroup()
        {
            address = new FacilityAddress(null, null);
            this.isDefault = true;
        }

        public FacilityGroup(XmlElement elem, string relativePath, FacilityGroup parent, bool signed)
        {
            // Parent must be set before LoadGroup, which relaxes the attribute check and rejects
            // Facility children when parent is null.
            this.parent = parent;
            LoadGroup(elem, relativePath, signed);
        }

        /// <summary>
        /// Can run again on an existing group to merge a further element into it. Description and
        /// Default change only when the new element carries those attributes.
        /// </summary>
        public void LoadGroup(XmlElement elem, string relativePath, bool signed)
        {
            // XmlElement.GetAttribute returns an empty string for a missing attribute, so the
            // address is built even before the presence check.
            address = new FacilityAddress(elem.GetAttribute("Type"), elem.GetAttribute("Name"));
            // Only non-root groups must have both Type and Name; the root accepts elements without
            // them.
            if (!elem.HasAttribute("Name") || !elem.HasAttribute("Type"))
                if (parent != null)
                    throw new Exception(Global.GetString(typeof(FacilityGroup), "Am missing one attribute {1} for {0}.", "Facility", "Type and Name"));

            if (elem.HasAttribute("Description"))
                this.description = elem.GetAttribute("Description");

            if (elem.HasAttribute("Default"))
                this.isDefault = elem.GetAttribute("Default") == "Yes";

            foreach (XmlNode node in elem.ChildNodes)
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlElement group = (XmlElement)node;
                    // A nested Group with a known address is merged recursively into the existing
                    // child, passing the same relativePath and signed flag down.
                    if (group.Name == "Group")
                    {
                        FacilityAddress da = new FacilityAddress(group.GetAttribute("Type"), group.GetAttribute("Name"));
                        if (groups.ContainsKey(da))
                            groups[da].LoadGroup(group, relativePath, signed);
                        else
                        {
                            FacilityGroup nGroup = new FacilityGroup(group, relativePath, this, signed);
                            groups.Add(nGroup.Address, nGroup);
                        }
                    }
                    else if (group.Name == "Facility" && parent != null)
                    {
                        Facility nFacility = new Facility(group, relativePath, this);
                        // Signed is set before the inclusion check, so every created facility
                        // carries the flag of the source being loaded.
                        nFacility.Signed = signed;
                        var include = MapResolver.CheckEntry("Facility:" + nFacility.Path);
                        if (include)
                        {
                            // A duplicate facility keeps the first instance and only takes over
                            // the new Description when the element states one.
                            if (facilities.ContainsKey(nFacility.Address))
                            {
                                if (group.HasAttribute("Description"))
                                    facilities[nFacility.Address].Description = nFacility.Description;
                            }
                            else
                                facilities.Add(nFacility.Address, nFacility);
                        }
                    }
                    else
                        throw new Exception(Global.GetString(typeof(FacilityGroup), "Invalid sub tag for {0} ({1})", "Group", group.Name));
                }
        }

        #region IComparable Members

        /// <summary>
        /// Compares ancestors first so groups cluster under their parents. When only one side has a
        /// parent, that side's parent is compared against the other side, which walks the deeper
        /// node up until both reach the same depth; ties fall back to the address comparison.
        /// </summary>
        public int CompareTo(object obj)
        {
            FacilityGroup comp = obj as FacilityGroup;
            if (parent != null && comp.parent != null)
            {
                int ret = parent.CompareTo(comp.parent);
                if (ret != 0) return ret;
            }
            else if (parent != null) return parent.CompareTo(comp);
            else if (comp.parent != null) return CompareTo(comp.parent);
            return address.CompareTo(comp.address);
        }
        #endregion
    }
}
