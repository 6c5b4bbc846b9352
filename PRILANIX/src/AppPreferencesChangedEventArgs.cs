/*
 * Holds one set of grid appearance settings to be handed to an event handler: a preset file name
 * plus text colour, two back colours and a gradient style for each of three grid areas (column
 * headers, selected rows and computed cells), and a font for headers only. Every value passes
 * through a plain get/set property with no checks, so the raiser fills in what it has and handlers
 * read it back.
 */
using System;


using System.Drawing;
using System.Windows.Forms;



namespace PRILANIX {
    public class AppPreferencesChangedEventArgs : System.EventArgs {

        /// <summary>
        /// Fields are protected rather than private, so a derived class can read or change them
        /// without going through the properties.
        /// </summary>
        protected string gridPresetFileName;
        /// <summary>
        /// Each area keeps two back colours next to its gradient style field; together they
        /// describe a possibly two-tone fill.
        /// </summary>
        protected Color gridHeaderTextColor, gridHeaderBackColor1, gridHeaderBackColor2;
        protected Infragistics.Win.GradientStyle gridHeaderGradientStyle; 
        /// <summary>
        /// FontData is a class, so this field stays null until a value is set.
        /// </summary>
        protected Infragistics.Win.FontData gridHeaderTextFont; 

        protected Color gridSelectedRowTextColor, gridSelectedRowBackColor1, gridSelectedRowBackColor2;  
        protected Infragistics.Win.GradientStyle gridSelectedRowGradientStyle;

        protected Color gridComputedCellTextColor, gridComputedCellBackColor1, gridComputedCellBackColor2;  
        protected Infragistics.Win.GradientStyle gridComputedCellGradientStyle;


        /// <summary>
        /// The constructor assigns nothing. Unset Color fields stay Color.Empty, the gradient
        /// styles keep their enum default, and the file name and font stay null, so handlers should
        /// expect these values.
        /// </summary>
        public AppPreferencesChangedEventArgs() {

        }

        /// <summary>
        /// The name is stored as given; nothing here checks that it is non-empty or that the file
        /// exists.
        /// </summary>
        public string GridPresetFileName {
            get {
                return gridPresetFileName;
            }
            set {
                gridPresetFileName = value;
            }
        }


        public Color GridHeaderTextColor {
            get {
                return gridHeaderTextColor;
            }
            set {
                gridHeaderTextColor = value;
            }
        }
        
        public Color GridHeaderBackColor1 {
            get {
                return gridHeaderBackColor1;
            }
            set {
                gridHeaderBackColor1 = value;
            }
        }
        
        public Color GridHeaderBackColor2 {
            get {
                return gridHeaderBackColor2;
            }
            set {
                gridHeaderBackColor2 = value;
            }
        }
        
        public Infragistics.Win.GradientStyle GridHeaderGradientStyle {
            get {
                return gridHeaderGradientStyle;
            }
            set {
                gridHeaderGradientStyle = value;
            }
        }

        /// <summary>
        /// Only the header group has a font; the selected-row and computed-cell groups carry
        /// colours and a gradient style alone.
        /// </summary>
        public Infragistics.Win.FontData GridHeaderTextFont {
            get {
                return gridHeaderTextFont;
            }
            set {
                gridHeaderTextFont = value;
            }
        }


        public Color GridSelectedRowTextColor {
            get {
                return gridSelectedRowTextColor;
            }
            set {
                gridSelectedRowTextColor = value;
            }
        }

        public Color GridSelectedRowBackColor1 {
            get {
                return gridSelectedRowBackColor1;
            }
            set {
                gridSelectedRowBackColor1 = value;
            }
        }

        public Color GridSelectedRowBackColor2 {
            get {
                return gridSelectedRowBackColor2;
            }
            set {
                gridSelectedRowBackColor2 = value;
            }
        }

        public Infragistics.Win.GradientStyle GridSelectedRowGradientStyle {
            get {
                return gridSelectedRowGradientStyle;
            }
            set {
                gridSelectedRowGradientStyle = value;
            }
        }


        /// <summary>
        /// The computed-cell group has the same shape as the selected-row group: a text colour, two
        /// back colours and a gradient style, each stored unchanged.
        /// </summary>
        public Color GridComputedCellTextColor {
            get {
                return gridComputedCellTextColor;
            }
            set {
                gridComputedCellTextColor = value;
            }
        }
        
        public Color GridComputedCellBackColor1 {
            get {
                return gridComputedCellBackColor1;
            }
            set {
                gridComputedCellBackColor1 = value;
            }
        }
        
        public Color GridComputedCellBackColor2 {
            get {
                return gridComputedCellBackColor2;
            }
            set {
                gridComputedCellBackColor2 = value;
            }
        }
        
        public Infragistics.Win.GradientStyle GridComputedCellGradientStyle {
            get {
                return gridComputedCellGradientStyle;
            }
            set {
                gridComputedCellGradientStyle = value;
            }
        }

    }
}
