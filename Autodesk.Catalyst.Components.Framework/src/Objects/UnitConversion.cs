namespace Autodesk.Catalyst.Components.Framework.Objects
{
    #region Global Types of Unit Conversions

    public enum LengthUnit
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is not a named unit; Millimeter is 4.
        /// </summary>
        InternalLengthUnit = 1,
        DisplayLengthUnit,
        CentimeterLengthUnit,
        MillimeterLengthUnit,
        MeterLengthUnit,
        InchLengthUnit,
        FootLengthUnit,
        YardLengthUnit,
        MicronLengthUnit,
        MilLengthUnit,

        // The names the dimension and measure tools use. Invalid (also Un_Specified) and
        // LastValue mark the ends of the range; Decimal is the plain internal number.
        Invalid = 0,
        Un_Specified = Invalid,
        LastValue = MilLengthUnit + 1,
        Decimal = InternalLengthUnit,
        Millimeter = MillimeterLengthUnit,
        Meter = MeterLengthUnit,
        Micrometers = MicronLengthUnit,
    };

    public enum AngleUnit
    {
        /// <summary>
        /// Also starts at 1: Degree is 3 and Radian is 4.
        /// </summary>
        InternalAngleUnit = 1,
        DisplayAngleUnit,
        DegreeAngleUnit,
        RadianAngleUnit,

        // The names the dimension and measure tools use (see LengthUnit).
        Invalid = 0,
        Un_Specified = Invalid,
        LastValue = RadianAngleUnit + 1,
        Decimal = InternalAngleUnit,
        Degree = DegreeAngleUnit,
        Degrees = DegreeAngleUnit,
        Radians = RadianAngleUnit,
    };

    #endregion

    /// <summary>
    /// Enumeration of the unit types.
    /// </summary>
    public enum UnitType
    {
        /// <summary>
        /// Starts at 1, so a default zero UnitType has no name.
        /// </summary>
        Scalar = 1,     // Scalar unit
        Angle,          // Angle unit
        Length,         // Length unit
        Decimal,        // A plain decimal number
        ModelDistance,  // A length in the model's own unit
        Distance = Length,
        kLength = Length
    };
}
