/*
 * Enums for fuel aggregation: confidence in a detected fuel change, accuracy, line filter results,
 * matrix kinds and movement priority.
 */
namespace Torlafen.FuelAgregationDefs
{
    /// <summary>
    /// Values rise with acceptance, from UserDiscard at -1 to UserAccepted at 5, so ordered
    /// comparisons can rank a change.
    /// </summary>
    public enum AcceptFuelChange
    {
        UserDiscard = -1,
        Discard = 0,
        Possibility = 1,
        MorePossibility = 2,
        AcceptedTE = 3,
        Accepted = 4,
        UserAccepted = 5,
    }

    public enum AggAccuracy
    {
        Other = 0,
        Hight = 1,
        Medium = 2,
        Low = 3,
    }

    public enum FuelAgregationType : byte
    {
        AgregationTorlafen = 1,
        AgregationRPK = 2,
    }

    /// <summary>
    /// Each value is a distinct power of two, so several filter results fit together in one byte,
    /// up to 63.
    /// </summary>
    public enum FuelLineFilter : byte
    {
        Ok = 1,
        SpeedOut = 2,
        BorderOut = 4,
        BorderValOut = 8,
        FilterOut = 16,
        MoveOut = 32,
    }

    public enum MatrixType
    {
        UserDefined = 0,
        Symetric = 1,
        MoveDiscardPrior = 2,
        SymetricPrecise = 3,
        MoveDiscardPriorPrec = 4,
    }

    public enum MovePriorityType
    {
        MovePriority = 0,
        Euqality = 1,
        NoMovePriority = 2,
    }

    public enum UserChangeType : byte
    {
        Grade = 1,
        Value = 2,
        AddNew = 3,
    }
}
