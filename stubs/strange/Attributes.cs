// Stand-in for StrangeIoC's injection attributes ([Inject], [PostConstruct]), global namespace
// as the game's scripts use them.
using System;

/// <summary>
/// Marks a property (or field) that the injection binder fills by its declared type.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class InjectAttribute : Attribute
{
    public InjectAttribute()
    {
    }
}

/// <summary>
/// Marks a parameterless method that the injection binder calls after it has injected the object.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class PostConstructAttribute : Attribute
{
    public PostConstructAttribute()
    {
    }
}
