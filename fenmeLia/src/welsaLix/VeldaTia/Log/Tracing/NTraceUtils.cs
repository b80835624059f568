/*
 * Writes trace message packs through delegates the caller supplies and turns exception chains into
 * text. Each NTraceWriteLine overload writes the pack's text first. When the pack carries an
 * exception, it writes a second line produced by GetBaseExceptionMessage. Both exception helpers
 * share one recursive walker that handles the innermost exception first: without a buffer it
 * returns only the innermost message, and with a buffer it records details for the whole chain.
 */
using System;
using System.Linq;
using System.Text;
using fenmeLia.VeldaTia.Log.Tracing;

namespace welsaLix.VeldaTia.Log.Tracing
{
    using Common = fenmeLia.VeldaTia.Common;

    public static class NTraceUtils
    {
        public delegate void BaseWriteLine(String message);
        public delegate void BaseWriteLineCtg(String message, String category);
        public delegate void BaseWriteLineMsgPack(String message, object msgPack);
        /// <summary>
        /// Uses the category delegate when the pack's category string is assigned and the plain
        /// delegate otherwise; the exception line follows the same choice.
        /// </summary>
        public static void NTraceWriteLine<TMsgPack>(
            BaseWriteLineCtg writelineCtgDlg,
            BaseWriteLine writelineDlg,
            TMsgPack content
        ) where TMsgPack : NTraceMsgPack
        {
            var cat = content.GetCategoryString();

            if (Common.Common.Assigned(cat))
                writelineCtgDlg(content.ToString(), cat);
            else
                writelineDlg(content.ToString());

            if (Common.Common.Assigned(content.Ex))
            {
                if (Common.Common.Assigned(cat))
                    writelineCtgDlg(GetBaseExceptionMessage(content.Ex), cat);
                else
                    writelineDlg(GetBaseExceptionMessage(content.Ex));
            }
        }

        /// <summary>
        /// Passes the pack itself along with each line, leaving any use of its category to the
        /// delegate.
        /// </summary>
        public static void NTraceWriteLine<TMsgPack>(
            BaseWriteLineMsgPack writelineDlg,
            TMsgPack content
        ) where TMsgPack : NTraceMsgPack
        {
            writelineDlg(content.ToString(), content);

            if (Common.Common.Assigned(content.Ex))
            {
                writelineDlg(GetBaseExceptionMessage(content.Ex), content);
            }
        }

        /// <summary>
        /// Recurses before appending, so the buffer receives the innermost exception's block first
        /// and each outer block after it. Example: if A wraps B and B wraps C, the buffer holds C,
        /// B, A in that order. Without a buffer, C returns C.Message and each outer level passes
        /// that result up, so A also returns C.Message.
        /// </summary>
        private static String FetchDetailsAndReturnRealMsg(Exception ex, StringBuilder sb = null)
        {
            String innerExMsg = String.Empty;

            if (Common.Common.Assigned(ex.InnerException))
                innerExMsg = FetchDetailsAndReturnRealMsg(ex.InnerException, sb);

            if (Common.Common.Assigned(sb))
            {
                // Adds a blank line between blocks but not before the first one.
                if (sb.Length > 0)
                    sb.Append(Environment.NewLine);

                sb.AppendLine(Environment.NewLine + "Message: " + ex.Message);
                sb.AppendLine(Environment.NewLine + "Source: " + ex.Source);
                // The ?. operator leaves TargetSite blank when it is null instead of throwing.
                sb.AppendLine(Environment.NewLine + "TargetSite: " + ex.TargetSite?.ToString());
                sb.AppendLine(Environment.NewLine + "StackTrace: " + ex.StackTrace);
            }

            // Returns the inner result if there is one, otherwise the buffer text, otherwise this
            // exception's own message.
            return (Common.Common.Assigned(innerExMsg) ? innerExMsg :
                    Common.Common.Assigned(sb) ? sb.ToString() :
                    ex.Message);
        }
        public static string GetBaseExceptionMessage(Exception e)
        {
            return FetchDetailsAndReturnRealMsg(e);
        }

        public static String GetExceptionMessageWithStackTrace(Exception e)
        {
            var sb = new StringBuilder();
            // The walker's return value is ignored here; only the buffer, which holds the full
            // chain, is returned.
            FetchDetailsAndReturnRealMsg(e, sb);

            return sb.ToString();
        }
    }
}
