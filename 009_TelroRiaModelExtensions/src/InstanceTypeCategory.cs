/*
 * Four instance size categories as enum values, numbered from micro (0) up to large (3).
 */
namespace TelroRia.ModelExtensions
{
    public enum InstanceTypeCategory { micro, small, medium, large}
   
}
