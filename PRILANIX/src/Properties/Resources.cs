using System.Collections.Generic;
using System.Drawing;

namespace PRILANIX.Properties
{
    /// <summary>
    /// The images of the program's buttons and cells. The sources carry no image files, so
    /// each image is a blank 16 x 16 placeholder, made once and then shared.
    /// </summary>
    internal static class Resources
    {
        private static readonly Dictionary<string, Bitmap> images = new Dictionary<string, Bitmap>();

        private static Bitmap GetImage(string name)
        {
            Bitmap image;
            if (!images.TryGetValue(name, out image))
            {
                image = new Bitmap(16, 16);
                images.Add(name, image);
            }
            return image;
        }

        /// <summary>
        /// Button that opens the notation key dialog.
        /// </summary>
        internal static Bitmap NotationKey { get { return GetImage("NotationKey"); } }

        /// <summary>
        /// Notation key marks of a cell: NE, NO, IE, C and NA.
        /// </summary>
        internal static Bitmap ne { get { return GetImage("ne"); } }
        internal static Bitmap no { get { return GetImage("no"); } }
        internal static Bitmap ie { get { return GetImage("ie"); } }
        internal static Bitmap c { get { return GetImage("c"); } }
        internal static Bitmap na { get { return GetImage("na"); } }

        internal static Bitmap edit { get { return GetImage("edit"); } }
        internal static Bitmap edit2 { get { return GetImage("edit2"); } }
        internal static Bitmap BlueArrowDown { get { return GetImage("BlueArrowDown"); } }
        internal static Bitmap result_error { get { return GetImage("result_error"); } }
        internal static Bitmap result_ok { get { return GetImage("result_ok"); } }
        internal static Bitmap refresh { get { return GetImage("refresh"); } }
        internal static Bitmap undo { get { return GetImage("undo"); } }
        internal static Bitmap save { get { return GetImage("save"); } }
        internal static Bitmap delete { get { return GetImage("delete"); } }
    }
}
