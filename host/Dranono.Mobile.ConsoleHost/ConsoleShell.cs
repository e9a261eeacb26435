using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Services.PushNotifications;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Dranono.Mobile.Core.Infrastructure.ViewModels;

namespace Dranono.Mobile.ConsoleHost
{
    /// <summary>
    /// The phone's screen and fingers: after each command it waits until the app has settled, then
    /// prints the screen in front (its view model, properties, lists numbered from 1, commands).
    /// Commands: show [&lt;path&gt;], set &lt;Property&gt; [&lt;value&gt; | &lt;List&gt;[n]], run &lt;Command&gt; [&lt;value&gt; | &lt;List&gt;[n]],
    /// push &lt;json&gt;, scroll, follow &lt;url&gt;, intent &lt;url&gt;, menu, back, quit. A property or command may be
    /// reached through a path such as Items[2].Title.
    /// While a dialog waits for an answer, the next line is that answer.
    /// </summary>
    public class ConsoleShell
    {
        private static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(600);
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);
        private const int MaxValueLength = 80;

        private readonly TextReader _input;
        private readonly TextWriter _output;
        private readonly bool _echo;
        private readonly object _printLock = new object();
        private TaskCompletionSource<string> _question;
        private long _lastActivity = DateTime.UtcNow.Ticks;
        private int _work;

        public ConsoleShell(TextReader input, TextWriter output, bool echo = false)
        {
            _input = input;
            _output = output;
            _echo = echo;
        }

        public ConsolePresenter Presenter { get; set; }

        public UiThread Ui { get; } = new UiThread();

        public void Print(string line)
        {
            lock (_printLock)
                _output.WriteLine(line);
            Touch();
        }

        /// <summary>
        /// Prints the question; the answer is the next input line.
        /// </summary>
        public Task<string> Ask(string question)
        {
            var answer = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            Interlocked.Exchange(ref _question, answer)?.TrySetResult(string.Empty);
            Print(question);
            return answer.Task;
        }

        public void Touch() => Interlocked.Exchange(ref _lastActivity, DateTime.UtcNow.Ticks);

        /// <summary>
        /// A request the app has sent, or a task it has run in the background, counts as the app
        /// working until its answer has come or the task has ended.
        /// </summary>
        public void WorkStarted() => Interlocked.Increment(ref _work);

        public void WorkEnded()
        {
            Interlocked.Decrement(ref _work);
            Touch();
        }

        /// <summary>
        /// A screen's property changes count as the app still working.
        /// </summary>
        public void Watch(IMvxViewModel viewModel)
        {
            // A story plays on its own timer (StoryTimer), raising its values every tick: that is
            // not the app working, so the console does not wait for a story to end.
            if (viewModel is INotifyPropertyChanged notifying && !(viewModel is StoryViewModel))
                notifying.PropertyChanged += (sender, e) => Touch();
        }

        public async Task<int> Run()
        {
            var running = Task.CompletedTask;
            if (await Settle(running))
                PrintScreen();

            string line;
            while ((line = await _input.ReadLineAsync()) != null)
            {
                line = line.Trim();
                var question = Interlocked.Exchange(ref _question, null);
                if (question != null)
                {
                    if (_echo)
                        Print("$ " + line);
                    question.TrySetResult(line);
                }
                else
                {
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    if (_echo)
                        Print("$ " + line);
                    if (line == "quit" || line == "exit")
                        return 0;
                    running = Ui.Run(() => Execute(line));
                }

                if (await Settle(running))
                    PrintScreen();
            }
            return 0;
        }

        /// <summary>
        /// Runs one command line; the task ends when what the command started has ended.
        /// </summary>
        public Task Execute(string line)
        {
            var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (parts[0])
                {
                    case "show":
                        // A row's inner values, such as a message list cell's last message (Droid MessageListCell).
                        if (parts.Length > 1)
                        {
                            var shown = Resolve(parts[1]);
                            // A list no screen shows, such as a picker's choices, item by item.
                            Print(shown is IEnumerable items && !(shown is string)
                                ? string.Join(Environment.NewLine, items.Cast<object>().Select((item, i) => $"    [{i + 1}] {Describe(item, true)}").Prepend($"  {parts[1]}:"))
                                : $"  {parts[1]}: {Describe(shown)}");
                        }
                        return Task.CompletedTask;
                    case "back":
                        if (!Presenter.Back())
                            Print("(nothing to go back to)");
                        return Task.CompletedTask;
                    case "menu":
                        Presenter.IsMenuOpen = Presenter.Menu != null;
                        return Task.CompletedTask;
                    case "set" when parts.Length >= 2:
                        Set(parts[1], parts.Length > 2 ? parts[2] : string.Empty);
                        return Task.CompletedTask;
                    case "run" when parts.Length >= 2:
                        return RunCommand(parts[1], parts.Length > 2 ? parts[2] : null);
                    case "push" when parts.Length >= 2:
                        // FcmMessagingService.OnMessageReceived: a push message's data, each value a
                        // string (an object is given as its JSON), to the app's push handler.
                        var data = JObject.Parse(line.Substring(line.IndexOf(' ') + 1)).Properties()
                            .ToDictionary(p => p.Name, p => (object)(p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Formatting.None)));
                        Mvx.IoCProvider.Resolve<IPushNotificationHandler>().OnReceived(data);
                        return Task.CompletedTask;
                    case "scroll":
                        return ScrollToEnd();
                    case "follow" when parts.Length == 2:
                        if (Presenter.Current is NativeWebViewModel webView)
                            Droid.Views.NativeWebView.Follow(this, webView, parts[1]);
                        else
                            Print("(no web page in front)");
                        return Task.CompletedTask;
                    case "intent" when parts.Length == 2:
                        return Droid.IntentHandler.OnNewIntent(parts[1]);
                    default:
                        Print("Commands: show [<path>] | set <Property> <value> | run <Command> [<value> | <List>[n]] | push <json> | scroll | follow <url> | intent <url> | menu | back | quit");
                        return Task.CompletedTask;
                }
            }
            catch (Exception ex)
            {
                return Task.FromException(ex);
            }
        }

        /// <summary>
        /// Waits until the command has ended, no request or background task is still at work and the
        /// app has been quiet for a moment, or until a dialog asks a question (then false: the next
        /// line answers it).
        /// </summary>
        public async Task<bool> Settle(Task running)
        {
            var started = DateTime.UtcNow;
            while (DateTime.UtcNow - started < Timeout)
            {
                if (Volatile.Read(ref _question) != null)
                    return false;
                var current = Presenter?.Current;
                // A list that loads more after the screen appeared shows its spinner until it has.
                var loading = (current?.InitializeTask?.IsNotCompleted ?? false) || (current as NativeBaseViewModel)?.IsLoadingMore == true;
                if (running.IsCompleted && !loading && Ui.IsIdle && Volatile.Read(ref _work) == 0 && DateTime.UtcNow.Ticks - Interlocked.Read(ref _lastActivity) > Quiet.Ticks)
                    break;
                await Task.Delay(50);
            }

            if (running.IsFaulted)
                Print("[error] " + running.Exception.GetBaseException().Message);
            return true;
        }

        public void PrintScreen()
        {
            var screen = Presenter?.Current;
            if (screen == null)
            {
                Print("(no screen)");
                return;
            }

            var text = new StringBuilder();
            var host = Presenter.TabHost;
            text.AppendLine(host == null ? $"== {screen.GetType().Name} ==" : $"== {screen.GetType().Name} == (tab {host.SelectedTabIndex} of {host.GetType().Name}: {string.Join(" | ", host.GetTabInfo().Select(t => t.Title))})");
            var commands = new System.Collections.Generic.List<string>();
            foreach (var property in Readable(screen.GetType()))
            {
                var value = Read(property, screen);
                if (value is ICommand)
                    commands.Add(property.Name);
                else if (IsSimple(property.PropertyType))
                    text.AppendLine($"  {property.Name}: {Format(value, int.MaxValue)}");
                else if (value is IEnumerable list && !(value is string))
                {
                    var items = list.Cast<object>().ToList();
                    text.AppendLine($"  {property.Name} ({items.Count}):");
                    for (var i = 0; i < items.Count; i++)
                        text.AppendLine($"    [{i + 1}] {Describe(items[i], true)}");
                }
                else if (value is INotifyPropertyChanged || (value != null && !property.PropertyType.IsInterface && IsAppType(value.GetType())))
                    text.AppendLine($"  {property.Name}: {Describe(value)}");
            }
            text.Append("  commands: " + string.Join(", ", commands));
            if (host != null)
                text.Append(Environment.NewLine + "  tabs: set SelectedTabIndex <n>, from 0");
            if (Presenter.Main != null && screen != Presenter.Main)
                text.Append(Environment.NewLine + "  main: " + string.Join(", ", Readable(Presenter.Main.GetType()).Where(p => typeof(ICommand).IsAssignableFrom(p.PropertyType)).Select(p => p.Name)) + ", menu, back");
            Print(text.ToString());
        }

        private async Task RunCommand(string path, string argument)
        {
            var command = Resolve(path) as ICommand ?? throw new InvalidOperationException($"No command {path}");
            var parameter = argument == null ? null : ResolveArgument(command, argument);
            if (!command.CanExecute(parameter))
            {
                Print($"({path} can't run now)");
                return;
            }
            try
            {
                if (command is IMvxAsyncCommand asyncCommand)
                    await asyncCommand.ExecuteAsync(parameter);
                else
                    command.Execute(parameter);
            }
            catch (Exception ex)
            {
                // What escapes the app's code is left unhandled on the UI thread, as on the phone:
                // GlobalExceptionHandler reports it and the program ends.
                Ui.Post(() => ExceptionDispatchInfo.Throw(ex));
            }
        }

        /// <summary>
        /// The list scrolled to its end: the screen's LoadMoreAsync, as the Droid view's scroll
        /// listener calls it (PropertySearchResultsView).
        /// </summary>
        private Task ScrollToEnd()
        {
            var screen = Presenter.Current;
            var loadMore = screen?.GetType().GetMethod("LoadMoreAsync", Type.EmptyTypes);
            if (loadMore == null)
            {
                Print("(nothing more to load here)");
                return Task.CompletedTask;
            }
            var loading = loadMore.Invoke(screen, null);
            return (loading as MvxNotifyTask)?.Task ?? loading as Task ?? Task.CompletedTask;
        }

        private object ResolveArgument(ICommand command, string argument)
        {
            var fromScreen = TryResolveValue(argument);
            if (fromScreen != null)
                return fromScreen;

            var parameterType = command.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMvxCommand<>))
                ?.GetGenericArguments()[0] ?? typeof(string);
            return Convert(argument, parameterType);
        }

        private void Set(string path, string text)
        {
            var dot = path.LastIndexOf('.');
            var name = path.Substring(dot + 1);
            var target = dot < 0
                ? Screens().FirstOrDefault(s => s.GetType().GetProperty(name) != null)
                : Resolve(path.Substring(0, dot));
            var property = target?.GetType().GetProperty(name) ?? throw new InvalidOperationException($"No property {path}");
            if (!property.CanWrite || property.SetMethod?.IsPublic != true)
                throw new InvalidOperationException($"{path} can't be set");
            // A picker's choice is an item of a list shown, such as MinPriceSteps[3].
            var item = IsSimple(property.PropertyType) ? null : TryResolveValue(text);
            property.SetValue(target, item != null && property.PropertyType.IsInstanceOfType(item) ? item : Convert(text, property.PropertyType));
        }

        /// <summary>
        /// Follows a path such as Header.Cards[2].OpenCommand from the screen in front, or else from
        /// its tab host or the main screen (its toolbar).
        /// </summary>
        private object Resolve(string path)
        {
            foreach (var screen in Screens())
            {
                if (TryResolve(screen, path, out var value))
                    return value;
            }
            throw new InvalidOperationException($"No {path} on {Presenter.Current?.GetType().Name}");
        }

        private object TryResolveValue(string path)
        {
            try
            {
                return Resolve(path);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Where a name is looked for: the screen in front, its tab host, the main screen.
        /// </summary>
        private System.Collections.Generic.IEnumerable<object> Screens()
            => new object[] { Presenter.Current, Presenter.TabHost, Presenter.Main }.Where(s => s != null);

        private static bool TryResolve(object root, string path, out object value)
        {
            value = root;
            foreach (var segment in path.Split('.'))
            {
                var bracket = segment.IndexOf('[');
                var name = bracket < 0 ? segment : segment.Substring(0, bracket);
                var property = value?.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (property == null || property.GetIndexParameters().Length > 0)
                    return false;
                value = property.GetValue(value);
                if (bracket >= 0)
                {
                    var index = int.Parse(segment.Substring(bracket + 1).TrimEnd(']'), CultureInfo.InvariantCulture);
                    value = (value as IEnumerable)?.Cast<object>().ElementAtOrDefault(index - 1)
                        ?? throw new InvalidOperationException($"No item {index} in {name}");
                }
            }
            return true;
        }

        private static object Convert(string text, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (text == "\"\"")
                text = string.Empty;
            if (target == typeof(string) || target == typeof(object))
                return text;
            if (text.Length == 0 || text == "null")
                return null;
            if (target.IsEnum)
                return Enum.Parse(target, text, true);
            if (target == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture);
            if (target == typeof(TimeSpan))
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            return System.Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
        }

        private static System.Collections.Generic.IEnumerable<PropertyInfo> Readable(Type type)
            => type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && IsAppType(p.DeclaringType));

        private static object Read(PropertyInfo property, object target)
        {
            try
            {
                return property.GetValue(target);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A list row also shows its parts (its status pill, its offer's amount), one level down,
        /// as the Droid list rows bind them (OffersMyPropertyFragment, FeedbackCellTemplateSelector).
        /// </summary>
        private static string Describe(object item, bool row = false)
        {
            // A type with fields only (IntegerValuePair) shows as its text, as a picker shows it.
            if (item == null || IsSimple(item.GetType()) || !IsAppType(item.GetType()) || !Readable(item.GetType()).Any())
                return Format(item);
            var values = Readable(item.GetType())
                .Where(p => IsSimple(p.PropertyType))
                .Select(p => (p.Name, Value: Read(p, item)))
                .Where(v => v.Value != null && !(v.Value is string s && s.Length == 0) && !(v.Value is false))
                .Select(v => $"{v.Name}={Format(v.Value)}");
            if (row)
                values = values.Concat(Readable(item.GetType())
                    .Where(p => !IsSimple(p.PropertyType))
                    .Select(p => (p.Name, Value: Read(p, item)))
                    .Where(v => v.Value != null && !(v.Value is ICommand) && !(v.Value is IEnumerable) && IsAppType(v.Value.GetType()))
                    .Select(v => $"{v.Name}={{{Describe(v.Value)}}}"));
            return string.Join(", ", values);
        }

        private static string Format(object value, int maxLength = MaxValueLength)
        {
            var text = value is DateTime date ? date.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)
                : value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value?.ToString() ?? string.Empty;
            text = text.Replace(Environment.NewLine, " ").Replace('\n', ' ');
            return text.Length > maxLength ? text.Substring(0, maxLength) + "..." : text;
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid);
        }

        private static bool IsAppType(Type type)
        {
            var name = type.Assembly.GetName().Name;
            return name.StartsWith("Dranono.", StringComparison.Ordinal) || name.StartsWith("ELDALIA", StringComparison.Ordinal);
        }
    }
}
