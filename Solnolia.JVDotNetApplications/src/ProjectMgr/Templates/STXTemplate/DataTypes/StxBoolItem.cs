/*
 * A boolean register item whose address may name a single bit. It reads "address.bit" text, adds
 * the bit when it writes the address back out, and sorts items by bit number.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes
{
    [ComVisible(false)]
    internal class StxBoolItem : StxBaseItem
    {
        #region Constructors
        internal StxBoolItem( )
        {
            // -1 means no bit, so RegisterAddressString shows the plain address.
            this.RegisterBit = -1;
        }
        #endregion

        #region StxNodeBase Members
        public override object Clone()
        {
            return new StxBoolItem();
        }

        public override StxBaseItem CopyMembersTo(StxBaseItem other)
        {
            if (other == null)
                return null;

            // Returns null, and copies nothing, when the target is not a boolean item.
            var otherBool = other as StxBoolItem;
            if (otherBool == null)
                return null;

            otherBool.RegisterBit = this.RegisterBit;
            return base.CopyMembersTo( other );
        }
        #endregion

        /// <summary>
        /// Sets the address string.
        /// 
        /// </summary>
        /// <param name="registerAddressString"> . </param>
        /// <param name="address">               [in,out] . </param>
        /// <returns> true if it succeeds, false if it fails. </returns>
        protected override bool SetAddressString( string registerAddressString, ref int address )
        {
            if ( string.IsNullOrEmpty( registerAddressString ) )
                return false;

            // "12.3" splits into "12" and "3"; anything other than exactly two parts, such as "12"
            // or "12.3.4", is rejected.
            string[] result = registerAddressString.Split( RegisterAddressSplitter, StringSplitOptions.RemoveEmptyEntries );
            if ( result.Length != 2 )
                return false;

            // The base parser sets address to 12, or to -1 on failure; the bit is stored only
            // after both parts parse.
            if ( !base.SetAddressString( result[ 0 ], ref address ) )
                return false;

            int registerBit;
            if ( !int.TryParse( result[ 1 ], out registerBit ) )
                return false;

            RegisterBit = registerBit;
            return true;
        }

        #region Fields and Properties
        /// <summary>
        /// The bit separator is the same dot used in tree paths.
        /// </summary>
        private static readonly char[] RegisterAddressSplitter = new[] { TreeSeparator };

        private int RegisterBit { get; set; }

        public override string RegisterAddressString
        {
            get
            {
                // An absolute address of 12 with bit 3 gives "12.3".
                return this.RegisterBit <= -1 ? base.RegisterAddressString : base.RegisterAddressString + @"." + this.RegisterBit;
            }
        }
        #endregion

        /// <summary>
        /// A null item sorts before any non-null item, and non-null items are ordered by bit number
        /// alone.
        /// </summary>
        internal static int Compare(StxBoolItem first, StxBoolItem second)
        {
            if (ReferenceEquals(null, first) && ReferenceEquals(null, second))
                return 0;
            
            if (ReferenceEquals(null, first))
                return -1;
            
            if (ReferenceEquals(null, second))
                return +1;

            if (ReferenceEquals(first, second))
                return 0;

            return first.RegisterBit.CompareTo(second.RegisterBit);
        }
    }
}
