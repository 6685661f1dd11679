/*
 * Measurement kinds as flags: each member is a distinct power of two from 1 to 256, so kinds
 * combine with bitwise OR, and each carries a GlobalizedName attribute holding its display text.
 */
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.LocalStorage
{
    /// <summary>
    /// With Flags, Sum | Average is 6, and its ToString gives "Sum, Average".
    /// </summary>
    [System.Flags]
    public enum MeasurementTypeEnum
    {
        [GlobalizedName("Count")]
        Count = 1,
        [GlobalizedName("Sum")]
        Sum = 2,
        [GlobalizedName("Average")]
        Average = 4,
        [GlobalizedName("Minimum")]
        Min = 8,
        [GlobalizedName("Maximum")]
        Max = 16,
        [GlobalizedName("Standard Deviation")]
        StdDev = 32,
        [GlobalizedName("Sum of Square")]
        SumOfSquare = 64,
        [GlobalizedName("Raw Value")]
        RawValue = 128,
        [GlobalizedName("Variance")]
        Variance = 256
    }
}
