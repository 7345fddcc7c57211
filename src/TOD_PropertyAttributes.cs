using UnityEngine;


/// <summary>
/// Defines a property's minimum allowed value when using the inspector.
/// Must be placed right above a variable to take effect.
/// </summary>
public class TOD_MinAttribute : PropertyAttribute
{
    /// <summary>
    /// Minimum allowed value.
    /// </summary>
    public float min;


    ///
    /// Constructor.
    ///
    public TOD_MinAttribute(float min)
    {
        // A PropertyAttribute only carries the value. A matching PropertyDrawer has to read it for
        // the limit to apply.
        this.min = min;
    }
}


/// <summary>
/// Defines a property's maximum allowed value when using the inspector.
/// Must be placed right above a variable to take effect.
/// </summary>
public class TOD_MaxAttribute : PropertyAttribute
{
    /// <summary>
    /// Maximum allowed value.
    /// </summary>
    public float max;


    ///
    /// Constructor.
    ///
    public TOD_MaxAttribute(float max)
    {
        // As with the minimum, this limit applies only when a drawer reads it.
        this.max = max;
    }
}


/// <summary>
/// Defines a property's minimum and maximum allowed values when using the inspector.
/// Must be placed right above a variable to take effect.
/// </summary>
public class TOD_RangeAttribute : PropertyAttribute
{
    /// <summary>
    /// Minimum allowed value.
    /// </summary>
    public float min;
    
    /// <summary>
    /// Maximum allowed value.
    /// </summary>
    public float max;


    /// 
    /// Constructor.
    /// 
    public TOD_RangeAttribute(float min, float max)
    {
        // min is expected not to exceed max. The constructor stores both exactly as given.
        this.min = min;
        this.max = max;
    }

}
