/*
 * Blocks the calling thread until the last packet in the list reaches end-response status, then
 * reports any packet errors through the message callback.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using WindowsFormsDSP.Communication;

namespace WindowsFormsDSP
{
    public class WaitEnd
    {
        public ShowMsg showMsg;
        public List<Pack> list;
        public void Wait()
        {

            if (list == null ||list.Count==0||list[0] == null)
            {
                return;
            }
            // Only the last packet's status is polled, every 5 ms, with no timeout.
            Pack pack = list[list.Count - 1];
            while (pack.Status != PackStatus.EndResponse)
            {
                Thread.Sleep(5);
            }
            string result = "";
            foreach (Pack p in list)
            { if (p.Error != 0)
                {
                    // Error texts are joined with no separator between packets, so two failures
                    // give one run-on string.
                    result += string.Format("{0} {1} {2}", p.name, p.Error, p.message);
                }
            }
           
            if (!string.IsNullOrEmpty(result))
            {
                showMsg?.Invoke(result);
            }
            else
            {
                // Success is reported only on a thread named Fresh; other threads stay silent when
                // there are no errors.
                if (Thread.CurrentThread.Name == "Fresh")
                {
                    showMsg?.Invoke(Thread.CurrentThread.Name + " is Suc.");
                }
            }
            Console.WriteLine(Thread.CurrentThread.Name + " is Exit.");

         
        }
    }
}
