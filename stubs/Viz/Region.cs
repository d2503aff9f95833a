// Stand-in for the native engine (not the real engine): regions.
using System;

namespace Viz
{
    public partial struct Region
    {
        /// <summary>RegionDraw: draws the region in the current drawing colour.</summary>
        public static unsafe void Draw(Region* region)
        {
            throw new NotImplementedException();
        }
    }
}
