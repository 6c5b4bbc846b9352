namespace PRILANIX
{
    /// <summary>
    /// Text ids of the messages of the 3.C.5 worksheet view; values of NeutralTextId.
    /// </summary>
    public static class EnumExceptions
    {
        public const int TheDataInTheRowYouAreTryingToExitMayNotBeValid = NeutralTextId.RowMayNotBeValid;
        public const int PressOkToUndoAndExitAnywayOrCancelToReturnToThisGridAndFixTheCellsAndInformationWith_ = NeutralTextId.PressOkToUndo;
        public const int YouCanNotRepeatTheLandTypeOnMoreThanOneRow = NeutralTextId.LandTypeRepeated;
        public const int TheTotalLandTypeHasBeenAlreadyCreated = NeutralTextId.TotalLandTypeAlreadyCreated;
        public const int TheLandTypeCanNotBeTotalWhileExistingOtherRowsWithOtherNotTotalLandTypes = NeutralTextId.TotalLandTypeWithOtherRows;
    }
}
