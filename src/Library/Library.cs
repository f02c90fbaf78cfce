/*
 * Holds a phone-number formatter and two form helpers: a message-box wrapper and AsyncWorker.
 * AsyncWorker subclasses supply _Run. BeginRun runs it on a thread-pool task and captures its
 * result or exception. It then reports through WorkerException and WorkerCompleted, on the owner
 * form's thread when asked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PELDEBEX.Library.ClientLibrary
{
    public static class PhoneNumber
    {
        // "+1 (212) 555-1234": country, area and local parts, each left out when blank.
        public static string FormatPhoneNumber(PELDEBEX.ServerCluster.Property.PhoneNumber phoneNumber)
        {
            // phoneNumber must not be null. If every part is blank the result is "", because the
            // empty local part is filtered out at the end.
            var parts = new List<string>();
            if (!string.IsNullOrWhiteSpace(phoneNumber.CountryCode))
            {
                parts.Add("+" + phoneNumber.CountryCode.Trim());
            }
            if (!string.IsNullOrWhiteSpace(phoneNumber.AreaCode))
            {
                parts.Add("(" + phoneNumber.AreaCode.Trim() + ")");
            }
            var local = (phoneNumber.LocalNumber ?? "").Trim();
            // Only a 7-character local part gets a dash: "5551234" becomes "555-1234", while
            // "12345" stays as it is.
            parts.Add(local.Length == 7 ? local.Substring(0, 3) + "-" + local.Substring(3) : local);
            return string.Join(" ", parts.Where(p => p.Length > 0));
        }
    }
}

namespace PELDEBEX.Library.FormLibrary
{
    // Runs _Run on a background thread and raises the events there, or on the owner's thread
    // when asked to.
    public abstract class AsyncWorker<TIn, TOut>
    {
        public delegate void CompletedHandler(object sender, bool ifSuccessful, TOut result);

        public delegate void ExceptionHandler(object sender, Exception ex);

        public event CompletedHandler WorkerCompleted;

        public event ExceptionHandler WorkerException;

        protected abstract TOut _Run(TIn input);

        public void BeginRun(TIn input, bool wait, bool raiseOnOwnerThread, Form owner)
        {
            var task = Task.Run(() =>
            {
                // On failure the result stays default(TOut), and that value is what
                // WorkerCompleted receives.
                var result = default(TOut);
                Exception error = null;
                try
                {
                    result = _Run(input);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                // The owner's thread is used only when requested, an owner is given and the call
                // comes from another thread; otherwise the events fire on the task's thread.
                if (raiseOnOwnerThread && owner != null && owner.InvokeRequired)
                {
                    // Invoke is synchronous, so the task ends only after the handlers have run on
                    // the owner's thread.
                    owner.Invoke(new MethodInvoker(() => Raise(result, error)));
                }
                else
                {
                    Raise(result, error);
                }
            });
            if (wait)
            {
                // With wait, the caller blocks until the events have been raised. An exception
                // thrown by a handler then reaches the caller wrapped in an AggregateException.
                task.Wait();
            }
        }

        private void Raise(TOut result, Exception error)
        {
            // A failure raises both events in turn: first WorkerException, then WorkerCompleted
            // with ifSuccessful false.
            if (error != null)
            {
                WorkerException?.Invoke(this, error);
            }
            WorkerCompleted?.Invoke(this, error == null, result);
        }
    }

    public static class PELDEBEXMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
