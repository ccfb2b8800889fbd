/*
 * Carries a received byte count and a total as read-only event data, both fixed when the object is
 * constructed.
 */
using System;

namespace DataAccess
{
    public class StatusUpdateEventArgs : EventArgs
    {
        private readonly int bytesGot;
        private readonly int bytesTotal;

        public StatusUpdateEventArgs(int got, int total)
        {
            this.bytesGot = got;
            this.bytesTotal = total;
        }

        public int BytesGot
        {
            get { return this.bytesGot; }
        }

        public int BytesTotal
        {
            get { return this.bytesTotal; }
        }
    }
}
