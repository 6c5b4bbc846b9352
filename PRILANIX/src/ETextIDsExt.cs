namespace PRILANIX
{
    /// <summary>
    /// A Neutral_Text id written as a number, as the 3.B.4 worksheets do:
    /// getText((ETextIDsExt)666).
    /// </summary>
    public struct ETextIDsExt
    {
        private readonly int id;

        private ETextIDsExt(int id)
        {
            this.id = id;
        }

        public static explicit operator ETextIDsExt(int id)
        {
            return new ETextIDsExt(id);
        }

        public static implicit operator int(ETextIDsExt textId)
        {
            return textId.id;
        }
    }
}
