/*
 * Names workflow activities for the automation designer: it checks a proposed name and assigns
 * fresh names to activities being added. Both paths climb to the root activity and gather the
 * root's name and every nested name by a breadth-first walk. They then test membership with a
 * case-insensitive sort followed by a binary search. A new name is a base, taken from an
 * InstanceNameBase attribute or from the type name, followed by the lowest counter that is not yet
 * taken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.CSharp;
using System.Windows.Forms;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Compiler;

using Quest.Toad.Util;
namespace Quest.Toad.Workflow.UI
{
    internal sealed class AutomationIdentifierCreationService : IIdentifierCreationService
    {
        void IIdentifierCreationService.ValidateIdentifier(Activity activity, string identifier)
        {
            // Checks run in a fixed order: null, empty, not a valid C# identifier, null activity,
            // then uniqueness; the first failure throws.
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }

            if (String.IsNullOrEmpty(identifier))
            {
                throw new ArgumentException(Global.GetString(this.GetType(), "This activity must have a unique name"));
            }

            using (CSharpCodeProvider codeProvider = new CSharpCodeProvider())
            {
                if (!codeProvider.IsValidIdentifier(identifier))
                {
                    throw new ArgumentException(Global.GetString(this.GetType(), "\"{0}\" is an invalid identifier name", identifier));
                }
            }

            if (activity == null)
            {
                throw new ArgumentNullException("activity");
            }

            if (activity.Name.ToLower().Equals(identifier.ToLower()))
            {
                // Keeping the current name (ignoring case) is always allowed
                return;
            }

            ArrayList identifiers = new ArrayList();
            {
                // A root that is not composite gives null, which GetIdentifiersInCompositeActivity
                // turns into an empty list.
                CompositeActivity rootActivity = GetRootActivity(activity) as CompositeActivity;
                identifiers.AddRange(GetIdentifiersInCompositeActivity(rootActivity));
                // BinarySearch needs the list sorted with the same case-insensitive comparer, so
                // an existing "delay1" rejects "Delay1". The activity's own name is in the list
                // but cannot match, because an equal name already returned above.
                identifiers.Sort(StringComparer.OrdinalIgnoreCase);

                if (identifiers.BinarySearch(identifier.ToLower(), StringComparer.OrdinalIgnoreCase) >= 0)
                {
                    throw new ArgumentException(Global.GetString(this.GetType(), "Duplicate component identifier {0}", identifier));
                }
            }
        }
        void IIdentifierCreationService.EnsureUniqueIdentifiers(CompositeActivity parentActivity, ICollection childActivities)
        {

            if (parentActivity == null)
            {
                throw new ArgumentNullException("parentActivity");
            }

            if (childActivities == null)
            {
                throw new ArgumentNullException("childActivities");
            }
            List<Activity> activities = new List<Activity>();

            // Walks the incoming activities and all their descendants breadth-first, collecting
            // those without a site.
            Queue toProcess = new Queue(childActivities);
            while (toProcess.Count > 0)
            {
                Activity activity = (Activity)(toProcess.Dequeue());

                // If this composite use, add all of its children to the activities list as well.
                if (activity is CompositeActivity)
                {
                    foreach (Activity subActivity in ((CompositeActivity)activity).Activities)
                    {
                        toProcess.Enqueue(subActivity);
                        // Nested children are renamed only when they are unsited.
                        if (null == subActivity.Site)
                        {
                            activities.Add(subActivity);
                        }
                    }
                }

                // Only unsited activities are renamed; sited ones keep their names. A nested
                // activity already added as a child is not added again when dequeued.
                if (null == activity.Site && !activities.Contains(activity))
                {
                    activities.Add(activity);
                }
            }

            // Generate more appropriate identifiers for this workflow.
            CompositeActivity rootActivity = (CompositeActivity)GetRootActivity(parentActivity);
            {
                ArrayList identifiers = new ArrayList();
                identifiers.AddRange(GetIdentifiersInCompositeActivity(rootActivity));

                foreach (Activity activity in activities)
                {
                    string baseId = GetBaseIdentifier(activity);
                    int idCount = 0;
                    // Sorting again on each pass keeps BinarySearch valid, because names added for
                    // earlier activities are appended at the end.
                    identifiers.Sort(StringComparer.OrdinalIgnoreCase);
                    string identifier = String.Empty;

                    // The counter starts at 1 and the empty start value forces one pass, so every
                    // generated name carries a number: with "delay1" and "delay2" taken, the
                    // result is "delay3".
                    while (string.IsNullOrEmpty(identifier) || (identifiers.BinarySearch(identifier, StringComparer.OrdinalIgnoreCase) >= 0))
                    {
                        identifier = string.Format("{0}{1}", baseId, ++idCount);
                    }

                    // Recording the new name stops later activities in the same batch from
                    // receiving it.
                    identifiers.Add(identifier);
                    activity.Name = identifier;
                }
            }
        }



        /// <summary>
        /// Returns the composite's own name and every nested name, or an empty list for null. The
        /// list is read-only, so callers copy it into their own ArrayList before sorting.
        /// </summary>
        private static IList GetIdentifiersInCompositeActivity(CompositeActivity compositeActivity)
        {
            ArrayList foundIdentifiers = new ArrayList();

            if (null != compositeActivity)
            {
                foundIdentifiers.Add(compositeActivity.Name);

                IList<Activity> activities = GetAllNestedActivities(compositeActivity);
                foreach (Activity activity in activities)
                {
                    foundIdentifiers.Add(activity.Name);
                }
            }

            return ArrayList.ReadOnly(foundIdentifiers);
        }

        private static string GetBaseIdentifier(Activity activity)
        {
            string instanceNameBase = GetInstanceNameBase(activity);

            // ParallelActivity always uses "Parallel_", overriding any attribute, so its names
            // come out as "Parallel_1", "Parallel_2" and so on.
            if (activity is ParallelActivity)
                instanceNameBase = "Parallel_";

            if (instanceNameBase == null)
            {
                string activityTypeName = activity.GetType().Name;
                System.Text.StringBuilder identifierNameBuilder = new System.Text.StringBuilder((int)(activityTypeName.Length + 4));

                // Lower-cases the leading run of capitals, keeping the last one capitalised when a
                // lower-case letter follows it, then copies the rest unchanged. "CodeActivity"
                // gives "codeActivity", "HTMLExport" gives "htmlExport" and "ABC" gives "abc".
                for (int index = 0; index < activityTypeName.Length; index++)
                {
                    if (Char.IsUpper(activityTypeName[index]))
                    {
                        if ((0 == index) || (activityTypeName.Length - 1 == index) || Char.IsUpper(activityTypeName[index + 1]))
                        {
                            identifierNameBuilder.Append(Char.ToLower(activityTypeName[index]));
                        }
                        else
                        {
                            identifierNameBuilder.Append(activityTypeName.Substring(index));
                            break;
                        }
                    }
                    else
                    {
                        identifierNameBuilder.Append(activityTypeName.Substring(index));
                        break;
                    }
                }

                return identifierNameBuilder.ToString();
            }
            else
            {
                return instanceNameBase;
            }
        }

        private static string GetInstanceNameBase(Activity activity)
        {
            if (activity == null)
            {
                throw new ArgumentNullException("activity", "The 'activity' parameter cannot be null.");
            }

            Type activityType = activity.GetType();
            // Only an attribute declared on the exact type is read, not one inherited from a base
            // class, and the first match wins.
            object[] attribs = activityType.GetCustomAttributes(typeof(InstanceNameBaseAttribute), false);
            if (attribs != null && attribs.Length > 0)
            {
                InstanceNameBaseAttribute attrib = (InstanceNameBaseAttribute)attribs[0];
                return (attrib.InstanceNameBase);
            }

            return null;
        }

        private static Activity GetRootActivity(Activity activity)
        {
            if (activity == null)
            {
                throw new ArgumentException("activity");
            }

            // Follows Parent links to the top, so every activity in the same tree yields the same
            // root.
            while (activity.Parent != null)
            {
                activity = activity.Parent;
            }

            return activity;
        }

        private static Activity[] GetAllNestedActivities(CompositeActivity compositeActivity)
        {
            if (compositeActivity == null)
            {
                throw new ArgumentNullException("compositeActivity");
            }

            ArrayList output = new ArrayList();
            Queue toProcess = new Queue();
            toProcess.Enqueue(compositeActivity);
            while (toProcess.Count > 0)
            {
                // Each composite's Activities are listed first, then any EnabledActivities not
                // already present, and composites are queued for their own children. The starting
                // composite itself is not included.
                CompositeActivity currentCompositeActivity = (CompositeActivity)toProcess.Dequeue();

                foreach (Activity activity in currentCompositeActivity.Activities)
                {
                    output.Add(activity);
                    if (activity is CompositeActivity)
                    {
                        toProcess.Enqueue(activity);
                    }
                }
                foreach (Activity activity in currentCompositeActivity.EnabledActivities)
                {
                    // Contains is a linear scan, so this check grows with the size of the tree.
                    if (!output.Contains(activity))
                    {
                        output.Add(activity);
                        if (activity is CompositeActivity)
                        {
                            toProcess.Enqueue(activity);
                        }
                    }
                }
            }
            return (Activity[])output.ToArray(typeof(Activity));
        }
    }
}
