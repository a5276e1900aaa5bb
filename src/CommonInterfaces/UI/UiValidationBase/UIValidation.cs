/*
 * Copies WPF binding validation errors into a view model. Setting the IsUIValidationErrorSink
 * attached property on a FrameworkElement registers HandleErrorEvent for the routed
 * Validation.Error event, so errors from bindings inside that element bubble up to it. WPF raises
 * that event only for bindings that have NotifyOnValidationError set. The handler reads the
 * current errors of the control that raised the event. It then adds or removes an entry, keyed by
 * binding path, in the element's DataContext when that is a ViewModelBaseWithUIValidation;
 * otherwise it writes a data-binding trace error.
 */
using Tallenex.CommonInterfaces.BaseClasses;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Linq;

namespace Tallenex.CommonInterfaces.UI.UiValidationBase
{
    /// <summary>
    /// Exposes an attached property to be set on your UI:
    /// <Grid local:UIValidation.IsUIValidationErrorSink="True" />
    /// This UI container will then respond to validation errors and persist this information in the DataContext object
    /// </summary>
    public static class UIValidation
    {
        public static readonly System.Windows.DependencyProperty IsUIValidationErrorSinkProperty;

        static UIValidation()
        {
            IsUIValidationErrorSinkProperty = System.Windows.DependencyProperty.RegisterAttached("IsUIValidationErrorSink", typeof(bool), typeof(UIValidation), new PropertyMetadata(false, new PropertyChangedCallback(IsErrorSinkPropertyChangedCallback)));
        }

        /// <summary>
        /// The value is typed object, so a value that is not a bool compiles but is rejected by the
        /// dependency property system at run time.
        /// </summary>
        public static void SetIsUIValidationErrorSink(DependencyObject obj, object value)
        {
            obj.SetValue(IsUIValidationErrorSinkProperty, value);
        }

        public static bool GetIsUIValidationErrorSink(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsUIValidationErrorSinkProperty);
        }

        /// <summary>
        /// WPF calls this when the attached value changes. It throws for targets that are not
        /// FrameworkElement.
        /// </summary>
        public static void IsErrorSinkPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement fe = dependencyObject as FrameworkElement;
            if (fe == null)
                throw new ArgumentException("IsUIValidationErrorSink property could be attached only to FrameworkElement descendants");

            fe.AddHandler(Validation.ErrorEvent, new RoutedEventHandler(HandleErrorEvent));
        }

        // Adds or removes errors to the DataContext UIValidationErrors collection
        public static void HandleErrorEvent(object sender, RoutedEventArgs e)
        {
            ValidationErrorEventArgs errorArgs = (ValidationErrorEventArgs)e;

            // Errors with no RuleInError are left unhandled and keep bubbling.
            if (errorArgs.Error.RuleInError == null)
                return;

            FrameworkElement fe = (FrameworkElement)sender;
            ViewModelBaseWithUIValidation errorSink = fe.DataContext as ViewModelBaseWithUIValidation;
            if (errorSink == null)
            {
                PresentationTraceSources.DataBindingSource.TraceEvent(TraceEventType.Error,
                    0, "UIValidation.IsUIValidationErrorSink attached property's HandleError encountered an error: " +
                       "DataContext does not implement IUIValidationErrorSink");
            }
            else
            {
                // The control's current errors are read instead of the event's add or remove
                // action, so the stored entry follows whatever rule error is still on the control.
                ValidationError error = Validation.GetErrors((DependencyObject)errorArgs.OriginalSource).FirstOrDefault(err => err.RuleInError != null);
                BindingExpression exp = (BindingExpression)errorArgs.Error.BindingInError;
                // The full binding path is the key, e.g. "Customer.Name" for a nested binding.
                String fieldName = exp.ParentBinding.Path.Path;

                // if there is no validation error left, remove error for this field
                if (error == null)
                {
                    errorSink.RemoveUIValidationError(fieldName);
                }
                else
                {
                    string msg = (string)error.ErrorContent;
                    errorSink.AddUIValidationError(fieldName, msg);
                }

                // Marking the event handled stops sinks further up from recording the same error
                // again.
                errorArgs.Handled = true;
            }
        }

    }
}
