/*
 * Gives each item value kind a fixed integer code; TypeUnknown is zero, so an unset field reads as
 * unknown.
 */
namespace Quest.QP5 {
    public enum PiItemValueType {
        TypeXPathRoot = 13,
        TypeElement = 12,
        TypeAttribute = 11,
        TypeText = 4,
        TypeBool = 3,
        TypeFloat = 2,
        TypeInt = 1,
        TypeUnknown = 0
    }
}
