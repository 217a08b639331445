/*
 * Keeps members that MvvmCross bindings and views reach only by reflection from being trimmed away
 * by the Android linker. Each Include method takes a widget, interface or framework type and names
 * the events, property getters and setters or constructors that bindings use, such as Click, Text,
 * Checked or CollectionChanged, so the linker sees them as used. What counts is which members each
 * body names, not what its handlers would do. The methods share no state and need no call order.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Localization;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace CatNameGenerator.Droid
{
	/// <summary>
	/// Preserve with AllMembers keeps this class and every Include method, so the references inside
	/// them survive trimming too.
	/// </summary>
	[Android.Runtime.Preserve(AllMembers = true)]
	public class LinkerPleaseInclude
    {
        public void Include(Button button) {
            // Appending an empty string both reads and writes Text, so the getter and setter of
            // Button.Text stay referenced along with the Click event.
            button.Click += (s, e) => button.Text = button.Text + "";
        }

        public void Include(CheckBox checkBox) {
            checkBox.CheckedChange += (sender, args) => checkBox.Checked = !checkBox.Checked;
        }

        public void Include(Switch @switch) {
            @switch.CheckedChange += (sender, args) => @switch.Checked = !@switch.Checked;
        }

        public void Include(View view) {
            view.Click += (s, e) => view.ContentDescription = view.ContentDescription + "";
            view.LongClick += (s, e) => view.ContentDescription = view.ContentDescription + "";
        }

        public void Include(TextView text) {
            text.AfterTextChanged += (sender, args) => text.Text = text.Text + "";
            // Hint is touched outside any handler, so its getter and setter are referenced
            // directly rather than only through the AfterTextChanged lambda.
            text.Hint = text.Hint + "";
        }

        public void Include(CheckedTextView text) {
            text.AfterTextChanged += (sender, args) => text.Text = text.Text + "";
            text.Hint = text.Hint + "";
        }

        public void Include(CompoundButton cb) {
            cb.CheckedChange += (sender, args) => cb.Checked = !cb.Checked;
        }

        public void Include(SeekBar sb) {
            sb.ProgressChanged += (sender, args) => sb.Progress += 1;
        }

        public void Include(RadioGroup radioGroup) {
            radioGroup.CheckedChange += (sender, args) => radioGroup.Check(args.CheckedId);
        }

        public void Include(RadioButton radioButton) {
            radioButton.CheckedChange += (sender, args) => radioButton.Checked = args.IsChecked;
        }

        public void Include(RatingBar ratingBar) {
            ratingBar.RatingBarChange += (sender, args) => ratingBar.Rating = 0 + ratingBar.Rating;
        }

        public void Include(Activity act)
	    {
	        act.Title = act.Title + "";
	    }

	    public void Include(INotifyCollectionChanged changed)
	    {
	        // Putting each NotifyCollectionChangedEventArgs property into a discarded string
	        // references all five getters that collection bindings read when items are added,
	        // moved or removed.
	        changed.CollectionChanged += (s, e) => _ = $"{e.Action}{e.NewItems}{e.NewStartingIndex}{e.OldItems}{e.OldStartingIndex}";
	    }

	    public void Include(System.Windows.Input.ICommand command)
	    {
	        command.CanExecuteChanged += (s, e) =>
	        {
	            // Naming CanExecute and Execute together keeps both members that command bindings
	            // call on ICommand.
	            if (command.CanExecute(null))
	                command.Execute(null);
	        };
	    }

	    public void Include(MvxPropertyInjector injector)
	    {
	        // Constructing the type keeps its parameterless constructor for reflection-based
	        // creation.
	        injector = new MvxPropertyInjector();
	    }

	    public void Include(INotifyPropertyChanged changed)
	    {
	        changed.PropertyChanged += (sender, e) =>
	        {
	            String what = e.PropertyName;
	        };
	    }

	    public void Include(MvxTaskBasedBindingContext context)
	    {
	        context.Dispose();
	        new MvxTaskBasedBindingContext().Dispose();

	    }

	    public void Include(MvxNavigationService service, IMvxViewModelLoader loader, IMvxViewDispatcher viewDispatcher)
	    {
	        // Naming this constructor keeps the MvxNavigationService overload that takes a view
	        // dispatcher and an IoC provider.
	        service = new MvxNavigationService(null, viewDispatcher, Mvx.IoCProvider);
	    }

        public void Include(ConsoleColor color)
        {
            Console.Write("");
            Console.WriteLine("");
            // Touching Write, WriteLine and the ForegroundColor getter and setter keeps those
            // Console members referenced.
            color = Console.ForegroundColor;
            Console.ForegroundColor = ConsoleColor.Red;
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.ForegroundColor = ConsoleColor.Magenta;
            Console.ForegroundColor = ConsoleColor.White;
            Console.ForegroundColor = ConsoleColor.Gray;
            Console.ForegroundColor = ConsoleColor.DarkGray;
        }
    }
}
