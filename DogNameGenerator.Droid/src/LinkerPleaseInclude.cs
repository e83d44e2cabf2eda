/*
 * Keeps types and members that MvvmCross reaches only by reflection from being stripped by the
 * Android linker. Each method takes a widget or binding type and touches the events, properties
 * and constructors that bindings use, so static analysis sees them referenced. The Preserve
 * attribute keeps these methods, and with them those references. The bodies only have to mention
 * the members, and what they would do at run time does not matter to the linker.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace DogNameGenerator.Droid;

[Preserve(AllMembers = true)]
public class LinkerPleaseInclude
{
    public void Include(Button button)
    {
        button.Click += (s, e) => { button.Text = button.Text ?? ""; };
    }

    public void Include(CheckBox checkBox)
    {
        checkBox.CheckedChange += (sender, args) => { checkBox.Checked = !checkBox.Checked; };
    }

    public void Include(Switch @switch)
    {
        @switch.CheckedChange += (sender, args) => { @switch.Checked = !@switch.Checked; };
    }

    public void Include(View view)
    {
        view.Click += (s, e) => { view.ContentDescription = view.ContentDescription ?? ""; };
        view.LongClick += (s, e) => { view.ContentDescription = view.ContentDescription ?? ""; };
    }

    public void Include(TextView text)
    {
        text.AfterTextChanged += (sender, args) => { text.Text = text.Text ?? ""; };
        text.Hint = text.Hint ?? "";
    }

    public void Include(CheckedTextView text)
    {
        text.AfterTextChanged += (sender, args) => { text.Text = text.Text ?? ""; };
        text.Hint = text.Hint ?? "";
    }

    public void Include(CompoundButton cb)
    {
        cb.CheckedChange += (sender, args) => { cb.Checked = !cb.Checked; };
    }

    public void Include(SeekBar sb)
    {
        // This one line references both the ProgressChanged event and the Progress property of
        // SeekBar.
        sb.ProgressChanged += (sender, args) => { sb.Progress += 1; };
    }

    public void Include(RadioGroup radioGroup)
    {
        radioGroup.CheckedChange += (sender, args) => { radioGroup.Check(args.CheckedId); };
    }

    public void Include(RadioButton radioButton)
    {
        radioButton.CheckedChange += (sender, args) => { radioButton.Checked = args.IsChecked; };
    }

    public void Include(RatingBar ratingBar)
    {
        ratingBar.RatingBarChange += (sender, args) => { ratingBar.Rating = 0 + ratingBar.Rating; };
    }

    public void Include(Activity act)
    {
        act.Title = act.Title ?? "";
    }

    public void Include(INotifyCollectionChanged changed)
    {
        // The interpolated string reads every NotifyCollectionChangedEventArgs property, so all
        // five getters stay referenced, and the result is discarded.
        changed.CollectionChanged += (s, e) => { $"{e.Action}{e.NewItems}{e.NewStartingIndex}{e.OldItems}{e.OldStartingIndex}".ToString(); };
    }

    public void Include(ICommand command)
    {
        // References CanExecuteChanged, CanExecute and Execute, the three ICommand members that a
        // command binding calls.
        command.CanExecuteChanged += (s, e) =>
        {
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        };
    }

    public void Include(MvxPropertyInjector injector)
    {
        // Only the parameterless constructor matters here, and assigning to the parameter has no
        // effect outside the method.
        injector = new MvxPropertyInjector();
    }

    public void Include(INotifyPropertyChanged changed)
    {
        changed.PropertyChanged += (sender, e) => { var s = e.PropertyName; };
    }

    public void Include(MvxTaskBasedBindingContext context)
    {
        // Keeps both Dispose and the parameterless constructor of MvxTaskBasedBindingContext.
        context.Dispose();
        new MvxTaskBasedBindingContext().Dispose();
    }

    public void Include(MvxNavigationService service,
        IMvxViewModelLoader loader,
        IMvxViewDispatcher viewDispatcher)
    {
        // Keeps the three-argument MvxNavigationService constructor, and the result is only
        // assigned to the parameter.
        service = new MvxNavigationService(null, viewDispatcher, MvvmCross.Mvx.IoCProvider);
    }

    public void Include(ConsoleColor color)
    {
        // Touches Console.Write, WriteLine and both the getter and setter of ForegroundColor, so
        // they survive linking.
        Console.Write("");
        Console.WriteLine("");
        color = Console.ForegroundColor;
        Console.ForegroundColor = ConsoleColor.Red;
        Console.ForegroundColor = ConsoleColor.Yellow;
        Console.ForegroundColor = ConsoleColor.Magenta;
        Console.ForegroundColor = ConsoleColor.White;
        Console.ForegroundColor = ConsoleColor.Gray;
        Console.ForegroundColor = ConsoleColor.DarkGray;
    }
}
