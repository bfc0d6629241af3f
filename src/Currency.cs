/// <summary>
/// Manager status enumeration
/// </summary>
public enum EManagerStatus
{
    /// <summary>
    /// Idle is zero, so an unset status is Idle.
    /// </summary>
    Idle = 0,
    InEffect,
    Cooling
}

/// <summary>
/// Status change event
/// </summary>
public delegate void StatusHandler(EManagerStatus status);

/// <summary>
/// Number change event
/// Carries no arguments, so listeners re-read the item after they are notified.
/// </summary>
public delegate void NumManipulationHandler();

/// <summary>
/// Manager gender enumeration
/// </summary>
public enum EManagerGender
{
    Female = 0,
    Male
}

/// <summary>
/// Manager title enumeration
/// </summary>
public enum EManagerTitle
{
    /// <summary>
    /// Values are implicit, 0 to 2; inserting a member renumbers those after it.
    /// </summary>
    JuniorTitle = 0,
    MediumTitle,
    SeniorTitle
}
