// Stand-in part: the interop interfaces compiled here carry [TypeIdentifier], which marks a type
// embedded from Word's interop assembly; a compiler that meets such a type in a referenced
// assembly looks for Word's own assembly instead. Here the interfaces are this assembly's own, so
// the attribute names this plain marker.
global using TypeIdentifierAttribute = WordStandIn.TypeIdentifierAttribute;

namespace WordStandIn
{
    [System.AttributeUsage(System.AttributeTargets.Interface | System.AttributeTargets.Enum)]
    public sealed class TypeIdentifierAttribute : System.Attribute
    {
        public TypeIdentifierAttribute() { }
        public TypeIdentifierAttribute(string scope, string identifier) { }
    }
}
