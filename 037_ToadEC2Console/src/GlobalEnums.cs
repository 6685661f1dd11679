/*
 * Declares enumerations shared across the console: resource kinds with a None member, tab and
 * instance-view choices, and volume dialog modes.
 */
using System;

namespace Toad.EC2.Console
{
    public enum ResourceType
    {
        Instance, 
        Image,
        Volume,
        None
    }

    public enum SelectedTab
    {
        none,
        volumes,
        groups,
        details,
        categories
    }

    public enum InstanceView
    {
        Card,
        Details,
        Categories
    }

    public enum VolumeFormType
    {
        Attach,
        CreateAndAttach,
        Create
    }
}
