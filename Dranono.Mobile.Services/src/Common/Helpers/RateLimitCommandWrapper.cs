/*
 * Wraps actions in Xamarin.Forms commands that drop repeat calls made within one second of the
 * previous attempt. Each Create call builds its own wrapper with private closure state, so the
 * limit applies to each command separately, not globally. Both GetWrappedAction overloads share
 * the same logic, one for actions with a parameter and one without.
 */
using System;
using Xamarin.Forms;

namespace Dranono.Mobile.Services.Common.Helpers
{
    public class RateLimitCommandWrapper
    {
        private const double RateLimitSeconds = 1;

        public static Command Create(Action<object> execute)
        {
            return new Command(GetWrappedAction(execute));
        }

        public static Command<object> CreateWithParam(Action<object> execute)
        {
            return new Command<object>(GetWrappedAction(execute));
        }

        public static Command Create(Action execute)
        {
            return new Command(GetWrappedAction(execute));
        }

        public static Command Create(Action<object> execute, Func<object, bool> canExecute)
        {
            return new Command(GetWrappedAction(execute), canExecute);
        }

        public static Command Create(Action execute, Func<bool> canExecute)
        {
            return new Command(GetWrappedAction(execute), canExecute);
        }

        /// <summary>
        /// execute never changes inside a wrapper, so after the first run the target check always
        /// matches and only the elapsed time decides.
        /// </summary>
        private static Action<object> GetWrappedAction(Action<object> execute)
        {
            // lastRunTime starts at creation time, so a call within the first second is dropped if
            // the target is null or prints as empty, matching prevTarget's initial value.
            DateTime lastRunTime = DateTime.Now;
            var prevTarget = "";

            var wrappedAction = new Action<object>((x) =>
            {
                var currentTarget = execute.Target?.ToString() ?? "";

                if (currentTarget == prevTarget && 
                    (DateTime.Now.Subtract(lastRunTime) < TimeSpan.FromSeconds(RateLimitSeconds)))
                {
                    // A dropped call still resets lastRunTime, so steady tapping stays blocked:
                    // after a run at 5.0 s, taps at 5.4 s and 6.2 s are dropped and a tap at 7.3 s
                    // runs.
                    lastRunTime = DateTime.Now;
                    return;
                }

                lastRunTime = DateTime.Now;
                prevTarget = currentTarget;
                
                execute(x);
                
            });

            return wrappedAction;
        }
        
        private static Action GetWrappedAction(Action execute)
        {
            DateTime lastRunTime = DateTime.Now;
            var prevTarget = "";
            
            var wrappedAction = new Action(() =>
            {
                var currentTarget = execute.Target?.ToString() ?? "";

                if (currentTarget == prevTarget && 
                    (DateTime.Now.Subtract(lastRunTime) < TimeSpan.FromSeconds(RateLimitSeconds)))
                {
                    lastRunTime = DateTime.Now;
                    return;
                }

                lastRunTime = DateTime.Now;
                prevTarget = currentTarget;
                
                execute();
            });

            return wrappedAction;
        }
    }
}
