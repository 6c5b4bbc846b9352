/*
 * Orders tree nodes for sorting. It first checks that both arguments are UltraTreeNode objects
 * whose Tag holds an ICustomLandType, then passes the two tags to CLTComparer.Compare.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Win.UltraWinTree;
using PRILANIX;

namespace MimeVex.Common.Comparers
{
    public class CustomLandTypeNodeComparer : IComparer
    {
        public int Compare(Object x, Object y)
        {
            // Any other argument, including null, fails the is test and throws instead of
            // returning an order.
            if (!(x is UltraTreeNode))
            {
                throw new ArgumentException("x is not UltraTreeNode");
            }
            if (!(y is UltraTreeNode))
            {
                throw new ArgumentException("y is not UltraTreeNode");
            }
            if (!((x as UltraTreeNode).Tag is ICustomLandType))
            {
                throw new ArgumentException("x.Tag is not ICustomLandType");
            }
            if (!((y as UltraTreeNode).Tag is ICustomLandType))
            {
                throw new ArgumentException("y.Tag is not ICustomLandType");
            }

            ICustomLandType xTag = (ICustomLandType)(x as UltraTreeNode).Tag;
            ICustomLandType yTag = (ICustomLandType)(y as UltraTreeNode).Tag;

            // The result is passed back unchanged, so the ordering rules live in
            // CLTComparer.Compare.
            return CLTComparer.Compare(xTag, yTag);
        }
    }
}
