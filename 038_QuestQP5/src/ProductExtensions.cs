/*
 * Defines one product extension code, 1; the default zero value has no name.
 */
namespace Quest.QP5 {
    public enum ProductExtensions {
        Toad = 1
    }
}
