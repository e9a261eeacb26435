/*
 * Each Include overload subscribes to an event, or reads and writes a property or constructor, of
 * a view, collection, command or MvvmCross type. Every one of these members is therefore
 * referenced from compiled code. Nothing in the bodies returns a value or keeps state.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using AndroidX.RecyclerView.Widget;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Text;
using MvvmCross;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.IoC;

namespace Dranono.Mobile.Droid
{
	public class LinkerPleaseInclude
	{
		public void Include(Button button)
		{
			// Reads and writes Text through the Click event, which references the getter, the
			// setter and the event.
			button.Click += (s, e) => button.Text = button.Text + "";
		}
		
		public void Include(CheckBox checkBox)
		{
			// Both the Checked getter and setter, plus CheckedChange, are referenced from inside
			// the handler.
			checkBox.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs args) => {
				checkBox.Checked = !checkBox.Checked; };
		}
		
		public void Include(Switch @switch)
		{
			@switch.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs args) => {
				@switch.Checked = !@switch.Checked;
			};
		}

		public void Include(View view) 
		{
			view.Click += (s, e) => view.ContentDescription = view.ContentDescription + "";
		}

		public void Include(TextView text) 
		{
			text.TextChanged += (object sender, TextChangedEventArgs args) => {
				text.Text = text.Text + "";
			};
			// Touches Hint outside any handler, so both of its accessors are used directly on the
			// passed view.
			text.Hint = text.Hint + "";
		}

		public void Include(CheckedTextView text) 
		{
			text.TextChanged += (object sender, TextChangedEventArgs args) => {
				text.Text = text.Text + "";
			};
			text.Hint = text.Hint + "";
		}

		public void Include(CompoundButton cb) 
		{
			cb.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs args) => {
				cb.Checked = !cb.Checked; 
			};
		}

		public void Include(SeekBar sb) 
		{
			sb.ProgressChanged += (object sender, SeekBar.ProgressChangedEventArgs args) => {
				// References Progress get and set, plus ProgressChanged, in one handler.
				sb.Progress = sb.Progress + 1;
			};
		}

		public void Include(Activity act)
		{
			act.Title = act.Title + "";
		}

		public void Include(INotifyCollectionChanged changed)
		{
			// The formatted string is discarded. It only references every
			// NotifyCollectionChangedEventArgs member listed.
			changed.CollectionChanged += (s, e) => String.Format("{0}{1}{2}{3}{4}",
			                                                     e.Action, e.NewItems, e.NewStartingIndex, e.OldItems, e.OldStartingIndex);
		}
		
		public void Include(System.Windows.Input.ICommand command)
		{
			command.CanExecuteChanged += (s, e) => 
			{
				// Uses both CanExecute and Execute with a null parameter, behind the
				// CanExecuteChanged event.
				if (command.CanExecute(null))
				{
					command.Execute(null);
				}
			};
		}
		
		public void Include(MvxPropertyInjector injector)
		{
			// Calls the parameterless constructor and overwrites the argument.
			injector = new MvxPropertyInjector();
		}
		

		public void Include(INotifyPropertyChanged changed)
		{
			changed.PropertyChanged += (sender, e) =>
			{
				// Reads PropertyName only.
				var name = e.PropertyName;
			};
		}

		public void Include(RecyclerView.ViewHolder vh, MvxRecyclerView list)
		{
			// Empty handlers are enough to reference the Click and LongClick events of the item
			// view.
			vh.ItemView.Click += (sender, args) => { };
			vh.ItemView.LongClick += (sender, args) => { };

			// Assigns ItemsSource through its setter and subscribes to Click on the list.
			list.ItemsSource = null;
			list.Click += (sender, args) => { };
		}
	}
}
