/*
 * A bit-list composite whose size comes only from its type and is cached once that size is known.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes
{
    [ComVisible(false)]
    public class StxBitsList : StxCompositeBaseItem
    {
        #region StxNodeBase Members
        public override object Clone()
        {
            return new StxBitsList();
        }

        /// <summary>
        /// Unlike the composite base, this does not add up the children's sizes: a list whose type
        /// reports 2 is 2 even with eight child bits.
        /// </summary>
        public override int Size
        {
            get
            {
                if( this.SizeComputed )
                    return this._size;

                if( this.StxType != null )
                {
                    this._size = this.StxType.Size;
                    if ( this._size > -1 )
                        this.SizeComputed = true;
                }

                return this._size;
            }
        }
        #endregion
    }
}
