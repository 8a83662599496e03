namespace System.Diagnostics.CodeAnalysis;

/// <summary>
/// Copy of the attribute that net472 lacks; ReactiveUI.SourceGenerators emits it on [Reactive]
/// properties.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
internal sealed class MemberNotNullAttribute : Attribute
{
    public MemberNotNullAttribute(params string[] members)
    {
    }
}
