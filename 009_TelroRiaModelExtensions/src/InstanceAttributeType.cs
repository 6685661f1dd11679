/*
 * Lists EC2 instance attribute kinds as enum values numbered from zero in declaration order.
 */
namespace TelroRia.ModelExtensions
{
    public enum InstanceAttributeType { InstanceType, Kernel, RamDisk, UserData, DisableAPITermination, InstanceInitiatedShutdownBehaviour, RootDeviceName, BlockDeviceMapping };

}
