/*
 * Equality check against another configuration member; TTarget is contravariant and must be a
 * reference type.
 */
namespace AdmConfigurator.Models.Configuration
{
    internal delegate bool CheckDataEqualityDelegate<in TTarget>(TTarget otherConfigurationMember)
        where TTarget : class;
}
