/*
 * A void delegate taking a sender and EventArgs, shaped like standard event handlers.
 */
using System;

namespace FaceGather
{
    public delegate void ItemDoubleClickEvent(object sender, System.EventArgs e);
}
