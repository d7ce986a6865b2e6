/*
 * Holds one trace entry as a display row. Its property names match the data property names the
 * trace view's node controls bind to: severity icon, position, flattened message and source.
 */
using Solnolia.Common.Components.Tracing;
using Solnolia.Controls.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace Solnolia.Controls.ViewClasses.Tracing
{
    public class TraceLoggerControlItem
    {
        #region properties

        public Image Image { get; private set; }

        public int TracePos { get; private set; }

        public String Description { get; private set; }

        public String Source { get; private set; }

        #endregion

        #region constructor

        public TraceLoggerControlItem(TraceItem traceItem, int tracePos)
        {
            // Critical and Error share one icon; every other event type without a case here gets
            // no icon.
            switch (traceItem.EventType)
            {
                case TraceEventType.Critical:
                case TraceEventType.Error:
                    Image = Resources.MessageCritical12x12;
                    break;
                case TraceEventType.Warning:
                    Image = Resources.MessageWarning12x12;
                    break;
                case TraceEventType.Information:
                    Image = Resources.MessageInformation12x12;
                    break;
                default:
                    Image = null;
                    break;
            }

            TracePos = tracePos;
            Source = traceItem.Source;
            // With Args present, Format is treated as a composite format string. If placeholders
            // and arguments do not match, string.Format throws out of this constructor.
            if (traceItem.Args != null)
            {
                Description = string.Format(traceItem.Format, traceItem.Args);
            }
            else
            {
                Description = traceItem.Format;
            }

            //Sanitize a bit, as newlines and tabs are formatting and nothing critical
            Description = Description.Replace('\n', ' ');
            // Only line feeds and tabs become spaces; carriage returns stay, so "a\r\nb" becomes
            // "a\r b".
            Description = Description.Replace('\t', ' ');
        }

        #endregion
    }
}
