// The host stand-in: does Android's part for the app (creates the [Application] class, calls
// OnCreate, starts the MainLauncher activity), then takes the user's commands: touches, clicks,
// bottom navigation, menus, chips, search, back, dialogs, snackbar, ads, network, foreground,
// re-creation, and the part MvvmCross bindings play (do, set and show on the screen's view model;
// show takes a registered converter too, as in StringToInt(FavoriteIcon)).
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Android.Views;
using AndroidX.Activity;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager.Widget;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Converters;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace StandIn
{
    public class Host
    {
        public bool Closed => Device.Activities.Count == 0;

        public void Start()
        {
            Device.Start(typeof(CatNameGenerator.Droid.MainApplication).Assembly);
            Device.WaitIdle();
        }

        public void Run(string line)
        {
            if (Console.IsInputRedirected)
                Device.Print("> " + line);
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            var argument = words.Length > 1 ? words[1].Trim() : null;
            try
            {
                Execute(words[0], argument);
            }
            catch (Exception e)
            {
                Device.Print("error: " + (e is TargetInvocationException { InnerException: { } inner } ? inner : e).Message);
            }
            Device.WaitIdle();
        }

        private static ComponentActivity Top => (ComponentActivity)Device.Top;

        private static ViewPager Pager => Top.ContentView?.Descendants().OfType<ViewPager>().FirstOrDefault(p => p.Pages.Count > 0);

        private static MvxFragment Page => Pager?.Pages[Pager.CurrentItem] as MvxFragment;

        private static object ViewModel => (object)Page?.ViewModel ?? ((MvxActivity)Top).ViewModel;

        private static void Execute(string command, string argument)
        {
            switch (command)
            {
                case "screen":
                    var title = Top.ContentView?.Descendants().OfType<Toolbar>().FirstOrDefault()?.Title;
                    Device.Print($"screen: {Top.GetType().Name}{(Page == null ? "" : $", page {Pager.CurrentItem} {Page.GetType().Name}")}{(title == null ? "" : ", title: " + title)}");
                    foreach (var property in ViewModelProperties(ViewModel.GetType()))
                        Device.Print($"  {property.Name} = {Format(Get(() => property.GetValue(ViewModel)))}");
                    break;
                case "touch":
                    View(argument).PerformTouch(MotionEventActions.Down);
                    View(argument).PerformTouch(MotionEventActions.Up);
                    break;
                case "click":
                    View(argument).PerformClick();
                    break;
                case "nav":
                    var navigation = Top.ContentView.Descendants().OfType<Google.Android.Material.Navigation.NavigationBarView>().Single();
                    var item = navigation.Menu.FindItem(Id(argument)) ?? throw new ArgumentException("no item " + argument);
                    if (navigation.ItemSelectedListener.OnNavigationItemSelected(item))
                        item.SetChecked(true);
                    break;
                case "menu":
                    Menu(argument);
                    break;
                case "chip":
                    var chip = (Page?.View ?? Top.ContentView).Descendants().OfType<Google.Android.Material.Chip.Chip>()
                        .FirstOrDefault(c => c.Text == argument && c.Visibility == ViewStates.Visible) ?? throw new ArgumentException("no chip " + argument);
                    chip.PerformClick();
                    break;
                case "search":
                    var searchView = BuildMenu().Items.Select(i => i.ActionView).OfType<SearchView>().FirstOrDefault() ?? throw new ArgumentException("no search");
                    searchView.SetQuery(argument ?? "", false);
                    break;
                case "back":
                    Top.OnBackPressed();
                    break;
                case "dialog":
                    (Device.Dialog ?? throw new ArgumentException("no dialog")).Answer(argument);
                    break;
                case "snackbar":
                    (Device.Snackbar ?? throw new ArgumentException("no snackbar")).RunAction();
                    break;
                case "ad" when argument == "close":
                    (Device.ShownAd ?? throw new ArgumentException("no ad shown")).Close();
                    break;
                case "offline" or "online":
                    Device.Online = command == "online";
                    Device.Print("network: " + command);
                    break;
                case "foreground":
                    Device.Foreground();
                    break;
                case "recreate":
                    Device.Recreate();
                    break;
                case "do":
                    Do(argument);
                    break;
                case "set":
                    Set(argument);
                    break;
                case "show":
                    var value = argument.EndsWith(')')
                        ? Mvx.IoCProvider.Resolve<IMvxValueConverterLookup>().Find(argument.Split('(')[0])
                            .Convert(Resolve(ViewModel, argument.Split('(', ')')[1]), typeof(object), null, CultureInfo.CurrentCulture)
                        : Resolve(ViewModel, argument);
                    Device.Print($"{argument} = {(value is string || value is IEnumerable || value == null ? Format(value) : Describe(value))}");
                    break;
                default:
                    throw new ArgumentException("unknown command " + command);
            }
        }

        private static int Id(string name) => Resources.GetId("id", name) is var id and not 0 ? id : throw new ArgumentException("no id " + name);

        private static View View(string name)
            => (Page?.View?.FindViewById(Id(name)) ?? Top.ContentView.FindViewById(Id(name))) ?? throw new ArgumentException("no view " + name);

        private static Menu BuildMenu()
        {
            var menu = new Menu();
            Top.MenuProviders.ToList().ForEach(p => p.OnCreateMenu(menu, Top.MenuInflater));
            return menu;
        }

        private static void Menu(string name)
        {
            var home = (Top as AppCompatActivity)?.SupportActionBar?.DisplayHomeAsUp == true;
            var menu = BuildMenu();
            if (name == null)
                Device.Print("menu: " + string.Join(", ", menu.Items.Select(i => $"{Resources.NameOf(i.ItemId)} ({i.Title})").Concat(home ? new[] { "home" } : Array.Empty<string>())));
            else if (name == "home" && home)
                Top.OnOptionsItemSelected(new MenuItem { ItemId = Android.Resource.Id.Home });
            else
            {
                var item = menu.FindItem(Resources.GetId("id", name)) ?? throw new ArgumentException("no menu item " + name);
                if (!Top.OnOptionsItemSelected(item))
                    Top.MenuProviders.ToList().FirstOrDefault(p => p.OnMenuItemSelected(item));
            }
        }

        private static void Do(string argument)
        {
            var words = argument.Split(' ', 2);
            var command = (ICommand)Resolve(ViewModel, words[0]);
            var parameter = words.Length > 1 ? Value(words[1], command.GetType().GetGenericArguments().FirstOrDefault() ?? typeof(object)) : null;
            if (command is IMvxAsyncCommand asyncCommand)
            {
                var task = asyncCommand.ExecuteAsync(parameter);
                Device.WaitIdle();
                if (task.IsFaulted)
                    throw task.Exception.InnerException;
            }
            else
                command.Execute(parameter);
        }

        private static void Set(string argument)
        {
            var words = argument.Split(' ', 2);
            var dot = words[0].LastIndexOf('.');
            var target = dot < 0 ? ViewModel : Resolve(ViewModel, words[0][..dot]);
            var property = target.GetType().GetProperty(words[0][(dot + 1)..]) ?? throw new ArgumentException("no property " + words[0]);
            property.SetValue(target, Value(words.Length > 1 ? words[1] : "", property.PropertyType));
        }

        /// <summary>A path on the view model, else the text as the type: an enum, a number, a
        /// string, or an object whose enum property takes the name.</summary>
        private static object Value(string text, Type type)
        {
            try
            {
                var value = Resolve(ViewModel, text);
                if (type.IsInstanceOfType(value))
                    return value;
            }
            catch (ArgumentException) { }
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(string) || type == typeof(object))
                return text;
            if (type.IsPrimitive)
                return Convert.ChangeType(text, type);
            var instance = RuntimeHelpers.GetUninitializedObject(type);
            var property = type.GetProperties().First(p => p.PropertyType.IsEnum && Enum.TryParse(p.PropertyType, text, out _));
            property.SetValue(instance, Enum.Parse(property.PropertyType, text));
            return instance;
        }

        /// <summary>Properties and indexes: Results[3].Name.</summary>
        private static object Resolve(object target, string path)
        {
            foreach (var part in path.Split('.'))
            {
                var name = part.Split('[')[0];
                var property = target?.GetType().GetProperty(name) ?? throw new ArgumentException("no property " + part);
                target = property.GetValue(target);
                if (part.Contains('['))
                    target = ((IList)target)[int.Parse(part.Split('[', ']')[1])];
            }
            return target;
        }

        private static IEnumerable<PropertyInfo> ViewModelProperties(Type type)
        {
            for (; type.Namespace?.StartsWith("MvvmCross") != true; type = type.BaseType)
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                             .Where(p => p.GetIndexParameters().Length == 0 && p.Name != "TAG" && !typeof(ICommand).IsAssignableFrom(p.PropertyType) && !typeof(Delegate).IsAssignableFrom(p.PropertyType)))
                    yield return property;
        }

        private static object Get(Func<object> get)
        {
            try
            {
                return get();
            }
            catch (Exception e)
            {
                return "(" + (e.InnerException ?? e).GetType().Name + ")";
            }
        }

        private static string Format(object value)
        {
            if (value is string or null)
                return value as string ?? "null";
            if (value is not IEnumerable items)
                return Item(value);
            var list = items.Cast<object>().ToList();
            return $"[{string.Join(", ", list.Take(12).Select(Item))}{(list.Count > 12 ? ", ..." : "")}] ({list.Count})";
        }

        private static string Item(object value)
        {
            var type = value.GetType();
            var name = (type.GetProperty("Name") ?? type.GetProperty("Title"))?.GetValue(value) as string ?? value.ToString();
            if (string.IsNullOrEmpty(name) || name == type.FullName)
                return type.Name;
            var marked = type.GetProperty("IsFavorite")?.GetValue(value) is true || type.GetProperty("IsSelected")?.GetValue(value) is true;
            return name + (marked ? "*" : "");
        }

        private static string Describe(object value)
            => value.GetType().IsPrimitive || value.GetType().IsEnum ? value.ToString()
                : string.Join(", ", value.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && !typeof(ICommand).IsAssignableFrom(p.PropertyType))
                    .Select(p => $"{p.Name}={Format(Get(() => p.GetValue(value)))}"));
    }
}
