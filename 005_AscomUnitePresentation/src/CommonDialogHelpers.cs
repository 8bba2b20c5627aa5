using Prism.Commands;
using Prism.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.ViewModels;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Ascom.Unite.Presentation.Views;

namespace Ascom.Unite.Presentation
{
    /// <summary>
    /// Helper class to easily create commands for a dialog.
    /// </summary>
    public class CommonDialogHelpers
    {
        /// <summary> My localization file </summary>
        private static readonly ResourceManager MyResourceManager = new ResourceManager("Ascom.Unite.Presentation.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        /// <summary>
        /// This is cached after the first successful lookup. While no service locator is available
        /// the property returns null, and the lookup is retried on the next access.
        /// </summary>
        private static IEventAggregator eventAggregator;
        private static IEventAggregator EventAggregator
        {
            get
            {
                // A null result here is not an error in itself. Every caller that publishes checks
                // for null and throws instead.
                if ((eventAggregator == null) && (Microsoft.Practices.ServiceLocation.ServiceLocator.Current != null))
                {
                    eventAggregator = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IEventAggregator>();
                }

                return eventAggregator;
            }
        }

        #region Create command for dialog

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statement">Statement</param>
        /// <param name="question">Question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(string title, string statement, string question, Action<bool?> callback)
        {
            // The lambda captures the arguments, so the dialog is built each time the command
            // executes, not when the command is created.
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statement, question, callback, true));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statement">Statement</param>
        /// <param name="question">Question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(string title, string statement, string question, Action<bool?> callback, bool iconIsVisible)
        {
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statement, question, callback, iconIsVisible));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statement">Statement</param>
        /// <param name="question">Question</param>
        /// <param name="confirmButtonText">Text for the confirm button</param>
        /// <param name="abortButtonText">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(string title, string statement, string question, string confirmButtonText, string abortButtonText, Action<bool?> callback)
        {
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statement, question, confirmButtonText, abortButtonText, callback, true, false, string.Empty, false));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statement">Statement</param>
        /// <param name="question">Question</param>
        /// <param name="confirmButtonText">Text for the confirm button</param>
        /// <param name="abortButtonText">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(string title, string statement, string question, string confirmButtonText, string abortButtonText, Action<bool?> callback, bool iconIsVisible)
        {
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statement, question, confirmButtonText, abortButtonText, callback, iconIsVisible, false, string.Empty, false));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(string title, Func<string> statementMethod, Func<string> questionMethod, Action<bool?> callback)
        {
            // The statement and question delegates run on each execution, so the dialog shows the
            // text current at click time rather than at command creation.
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statementMethod.Invoke(), questionMethod.Invoke(), callback, true));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(string title, Func<string> statementMethod, Func<string> questionMethod, Action<bool?> callback, bool iconIsVisible)
        {
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statementMethod.Invoke(), questionMethod.Invoke(), callback, iconIsVisible));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="confirmButtonText">Text for the confirm button</param>
        /// <param name="abortButtonText">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(string title, Func<string> statementMethod, Func<string> questionMethod, string confirmButtonText, string abortButtonText, Action<bool?> callback)
        {
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statementMethod.Invoke(), questionMethod.Invoke(), confirmButtonText, abortButtonText, callback, true, false, string.Empty, false));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="confirmButtonText">Text for the confirm button</param>
        /// <param name="abortButtonText">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(string title, Func<string> statementMethod, Func<string> questionMethod, string confirmButtonText, string abortButtonText, Action<bool?> callback, bool iconIsVisible)
        {
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statementMethod.Invoke(), questionMethod.Invoke(), confirmButtonText, abortButtonText, callback, iconIsVisible, false, string.Empty, false));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statement">Statement</param>
        /// <param name="question">Question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <returns></returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(string title, string statement, string question, Action<bool?> callback, Func<bool> canExecuteMethod)
        {
            // canExecuteMethod only controls whether the command is enabled. The command must be
            // told to re-query it for its state to change.
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statement, question, callback, true), canExecuteMethod);
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statement">Statement</param>
        /// <param name="question">Question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(string title, string statement, string question, Action<bool?> callback, Func<bool> canExecuteMethod, bool iconIsVisible)
        {
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statement, question, callback, iconIsVisible), canExecuteMethod);
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statement">Statement</param>
        /// <param name="question">Question</param>
        /// <param name="confirmButtonText">Text for the confirm button</param>
        /// <param name="abortButtonText">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <returns></returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(string title, string statement, string question, string confirmButtonText, string abortButtonText, Action<bool?> callback, Func<bool> canExecuteMethod)
        {
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statement, question, confirmButtonText, abortButtonText, callback, true, false, string.Empty, false), canExecuteMethod);
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statement">Statement</param>
        /// <param name="question">Question</param>
        /// <param name="confirmButtonText">Text for the confirm button</param>
        /// <param name="abortButtonText">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(string title, string statement, string question, string confirmButtonText, string abortButtonText, Action<bool?> callback, Func<bool> canExecuteMethod, bool iconIsVisible)
        {
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statement, question, confirmButtonText, abortButtonText, callback, iconIsVisible, false, string.Empty, false), canExecuteMethod);
        }


        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(string title, Func<string> statementMethod, Func<string> questionMethod, Action<bool?> callback, Func<bool> canExecuteMethod)
        {
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statementMethod.Invoke(), questionMethod.Invoke(), callback, true), canExecuteMethod);
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(string title, Func<string> statementMethod, Func<string> questionMethod, Action<bool?> callback, Func<bool> canExecuteMethod, bool iconIsVisible)
        {
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statementMethod.Invoke(), questionMethod.Invoke(), callback, iconIsVisible), canExecuteMethod);
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="confirmButtonText">Text for the confirm button</param>
        /// <param name="abortButtonText">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(string title, Func<string> statementMethod, Func<string> questionMethod, string confirmButtonText, string abortButtonText, Action<bool?> callback, Func<bool> canExecuteMethod)
        {
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statementMethod.Invoke(), questionMethod.Invoke(), confirmButtonText, abortButtonText, callback, true, false, string.Empty, false), canExecuteMethod);
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="confirmButtonText">Text for the confirm button</param>
        /// <param name="abortButtonText">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(string title, Func<string> statementMethod, Func<string> questionMethod, string confirmButtonText, string abortButtonText, Action<bool?> callback, Func<bool> canExecuteMethod, bool iconIsVisible)
        {
            return new DelegateCommand(() => InternalShowConfirmationDialog(title, statementMethod.Invoke(), questionMethod.Invoke(), confirmButtonText, abortButtonText, callback, iconIsVisible, false, string.Empty, false), canExecuteMethod);
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="questionId">Question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, string statementId, string questionId, Action<bool?> callback)
        {
            // This command looks the strings up when it executes, so a change of UI culture after
            // creation is picked up.
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementId, questionId, callback));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="questionId">Question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, string statementId, string questionId, Action<bool?> callback, bool iconIsVisible)
        {
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementId, questionId, callback, iconIsVisible));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="questionId">Question</param>
        /// <param name="confirmButtonTextId">Text for the confirm button</param>
        /// <param name="abortButtonTextId">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, string statementId, string questionId, string confirmButtonTextId, string abortButtonTextId, Action<bool?> callback)
        {
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementId, questionId, confirmButtonTextId, abortButtonTextId, callback));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="questionId">Question</param>
        /// <param name="confirmButtonTextId">Text for the confirm button</param>
        /// <param name="abortButtonTextId">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, string statementId, string questionId, string confirmButtonTextId, string abortButtonTextId, Action<bool?> callback, bool iconIsVisible)
        {
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementId, questionId, confirmButtonTextId, abortButtonTextId, callback, iconIsVisible));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, Func<string> statementMethod, Func<string> questionMethod, Action<bool?> callback)
        {
            // Only the title comes from resources. The statement and question come from the
            // delegates at execution time.
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementMethod, questionMethod, callback));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, Func<string> statementMethod, Func<string> questionMethod, Action<bool?> callback, bool iconIsVisible)
        {
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementMethod, questionMethod, callback, iconIsVisible));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="confirmButtonTextId">Text for the confirm button</param>
        /// <param name="abortButtonTextId">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, Func<string> statementMethod, Func<string> questionMethod, string confirmButtonTextId, string abortButtonTextId, Action<bool?> callback)
        {
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementMethod, questionMethod, confirmButtonTextId, abortButtonTextId, callback));
        }

        /// <summary>
        /// Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="confirmButtonTextId">Text for the confirm button</param>
        /// <param name="abortButtonTextId">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns>Returned command</returns>
        public static DelegateCommand CreateShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, Func<string> statementMethod, Func<string> questionMethod, string confirmButtonTextId, string abortButtonTextId, Action<bool?> callback, bool iconIsVisible)
        {
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementMethod, questionMethod, confirmButtonTextId, abortButtonTextId, callback, iconIsVisible));
        }

        /// <summary>
        ///  Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="questionId">Question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <returns></returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, string statementId, string questionId, Action<bool?> callback, Func<bool> canExecuteMethod)
        {
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementId, questionId, callback), canExecuteMethod);
        }

        /// <summary>
        ///  Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="questionId">Question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns></returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, string statementId, string questionId, Action<bool?> callback, Func<bool> canExecuteMethod, bool iconIsVisible)
        {
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementId, questionId, callback, iconIsVisible), canExecuteMethod);
        }

        /// <summary>
        ///  Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="questionId">Question</param>
        /// <param name="confirmButtonTextId">Text for the confirm button</param>
        /// <param name="abortButtonTextId">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <returns></returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, string statementId, string questionId, string confirmButtonTextId, string abortButtonTextId, Action<bool?> callback, Func<bool> canExecuteMethod)
        {
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementId, questionId, confirmButtonTextId, abortButtonTextId, callback), canExecuteMethod);
        }

        /// <summary>
        ///  Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="questionId">Question</param>
        /// <param name="confirmButtonTextId">Text for the confirm button</param>
        /// <param name="abortButtonTextId">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns></returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, string statementId, string questionId, string confirmButtonTextId, string abortButtonTextId, Action<bool?> callback, Func<bool> canExecuteMethod, bool iconIsVisible)
        {
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementId, questionId, confirmButtonTextId, abortButtonTextId, callback, iconIsVisible), canExecuteMethod);
        }

        /// <summary>
        ///  Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <returns></returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, Func<string> statementMethod, Func<string> questionMethod, Action<bool?> callback, Func<bool> canExecuteMethod)
        {
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementMethod, questionMethod, callback), canExecuteMethod);
        }

        /// <summary>
        ///  Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns></returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, Func<string> statementMethod, Func<string> questionMethod, Action<bool?> callback, Func<bool> canExecuteMethod, bool iconIsVisible)
        {
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementMethod, questionMethod, callback, iconIsVisible), canExecuteMethod);
        }

        /// <summary>
        ///  Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="confirmButtonTextId">Text for the confirm button</param>
        /// <param name="abortButtonTextId">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <returns></returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, Func<string> statementMethod, Func<string> questionMethod, string confirmButtonTextId, string abortButtonTextId, Action<bool?> callback, Func<bool> canExecuteMethod)
        {
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementMethod, questionMethod, confirmButtonTextId, abortButtonTextId, callback), canExecuteMethod);
        }

        /// <summary>
        ///  Create a command to show a confirmation dialog. Returned results will be
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="confirmButtonTextId">Text for the confirm button</param>
        /// <param name="abortButtonTextId">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="canExecuteMethod">Method that returns true if the command can be executed</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <returns></returns>
        public static DelegateCommand CreateConditionalShowConfirmationDialogCommand(ResourceManager resourceManager, string titleId, Func<string> statementMethod, Func<string> questionMethod, string confirmButtonTextId, string abortButtonTextId, Action<bool?> callback, Func<bool> canExecuteMethod, bool iconIsVisible)
        {
            return new DelegateCommand(() => ShowConfirmationDialog(resourceManager, titleId, statementMethod, questionMethod, confirmButtonTextId, abortButtonTextId, callback, iconIsVisible), canExecuteMethod);
        }
        #endregion

        #region Show dialog
        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statement">Statement</param>
        /// <param name="question">Question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        public static void ShowConfirmationDialog(string title, string statement, string question, Action<bool?> callback)
        {
            InternalShowConfirmationDialog(title, statement, question, callback, true);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statement">Statement</param>
        /// <param name="question">Question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        public static void ShowConfirmationDialog(string title, string statement, string question, Action<bool?> callback, bool iconIsVisible)
        {
            InternalShowConfirmationDialog(title, statement, question, callback, iconIsVisible);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="model">Confirmation View Model to publish</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        public static void ShowConfirmationDialog(ConfirmationViewModel model, Action<bool?> callback)
        {
            // The caller's model is published as given; only its Callback is replaced, so any
            // callback already set on it is overwritten.
            if (EventAggregator == null)
            {
                throw new Exception("Cannot get the EventAggregator");
            }

            model.Callback = callback;
            // Publishing only raises the event. Whoever subscribes to PubSubEvent of
            // ConfirmationViewModel shows the dialog and calls the callback, so this method
            // returns without waiting for the user.
            EventAggregator.GetEvent<PubSubEvent<ConfirmationViewModel>>().Publish(model);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statement">Statement</param>
        /// <param name="question">Question</param>
        /// <param name="confirmButtonText">Text for the confirm button</param>
        /// <param name="abortButtonText">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        public static void ShowConfirmationDialog(string title, string statement, string question, string confirmButtonText, string abortButtonText, Action<bool?> callback)
        {
            InternalShowConfirmationDialog(title, statement, question, confirmButtonText, abortButtonText, callback, true, false, string.Empty, false);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        public static void ShowConfirmationDialog(string title, Func<string> statementMethod, Func<string> questionMethod, Action<bool?> callback)
        {
            InternalShowConfirmationDialog(title, statementMethod.Invoke(), questionMethod.Invoke(), callback, true);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        public static void ShowConfirmationDialog(string title, Func<string> statementMethod, Func<string> questionMethod, Action<bool?> callback, bool iconIsVisible)
        {
            InternalShowConfirmationDialog(title, statementMethod.Invoke(), questionMethod.Invoke(), callback, iconIsVisible);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="confirmButtonText">Text for the confirm button</param>
        /// <param name="abortButtonText">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        public static void ShowConfirmationDialog(string title, Func<string> statementMethod, Func<string> questionMethod, string confirmButtonText, string abortButtonText, Action<bool?> callback)
        {
            InternalShowConfirmationDialog(title, statementMethod.Invoke(), questionMethod.Invoke(), confirmButtonText, abortButtonText, callback, true, false, string.Empty, false);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="confirmButtonText">Text for the confirm button</param>
        /// <param name="abortButtonText">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        public static void ShowConfirmationDialog(string title, Func<string> statementMethod, Func<string> questionMethod, string confirmButtonText, string abortButtonText, Action<bool?> callback, bool iconIsVisible)
        {
            InternalShowConfirmationDialog(title, statementMethod.Invoke(), questionMethod.Invoke(), confirmButtonText, abortButtonText, callback, iconIsVisible, false, string.Empty, false);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="questionId">Question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="defaultButton">Enable the button by default</param>
        public static void ShowConfirmationDialog(ResourceManager resourceManager, string titleId, string statementId, string questionId, Action<bool?> callback, ConfirmationViewModel.DefaultButton defaultButton = ConfirmationViewModel.DefaultButton.Cancel)
        {
            ShowConfirmationDialog(resourceManager, titleId, statementId, questionId, callback, true, defaultButton);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="questionId">Question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        /// <param name="defaultButton">Enable the button by default</param>
        public static void ShowConfirmationDialog(ResourceManager resourceManager, string titleId, string statementId, string questionId, Action<bool?> callback, bool iconIsVisible, ConfirmationViewModel.DefaultButton defaultButton = ConfirmationViewModel.DefaultButton.Cancel)
        {
            if (resourceManager == null)
            {
                throw new ArgumentNullException(nameof(resourceManager));
            }

            // Only the three ids are looked up here. The Yes and No button texts are added by the
            // inner overload from this class's own resources. The default button is Cancel unless
            // the caller picks another.
            InternalShowConfirmationDialog(resourceManager.GetStringSafe(titleId), resourceManager.GetStringSafe(statementId), resourceManager.GetStringSafe(questionId), callback, iconIsVisible, defaultButton);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="questionId">Question</param>
        /// <param name="confirmButtonTextId">Text for the confirm button</param>
        /// <param name="abortButtonTextId">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        public static void ShowConfirmationDialog(ResourceManager resourceManager, string titleId, string statementId, string questionId, string confirmButtonTextId, string abortButtonTextId, Action<bool?> callback)
        {
            ShowConfirmationDialog(resourceManager, titleId, statementId, questionId, confirmButtonTextId, abortButtonTextId, callback, true);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="questionId">Question</param>
        /// <param name="confirmButtonTextId">Text for the confirm button</param>
        /// <param name="abortButtonTextId">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        public static void ShowConfirmationDialog(ResourceManager resourceManager, string titleId, string statementId, string questionId, string confirmButtonTextId, string abortButtonTextId, Action<bool?> callback, bool iconIsVisible)
        {
            if (resourceManager == null)
            {
                throw new ArgumentNullException(nameof(resourceManager));
            }

            // With caller-supplied button ids the check box stays hidden and empty, and the
            // default button stays Cancel.
            InternalShowConfirmationDialog(resourceManager.GetStringSafe(titleId), resourceManager.GetStringSafe(statementId), resourceManager.GetStringSafe(questionId), resourceManager.GetStringSafe(confirmButtonTextId), resourceManager.GetStringSafe(abortButtonTextId), callback, iconIsVisible, false, string.Empty, false);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        public static void ShowConfirmationDialog(ResourceManager resourceManager, string titleId, Func<string> statementMethod, Func<string> questionMethod, Action<bool?> callback)
        {
            ShowConfirmationDialog(resourceManager, titleId, statementMethod, questionMethod, callback, true);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        public static void ShowConfirmationDialog(ResourceManager resourceManager, string titleId, Func<string> statementMethod, Func<string> questionMethod, Action<bool?> callback, bool iconIsVisible)
        {
            if (resourceManager == null)
            {
                throw new ArgumentNullException(nameof(resourceManager));
            }

            // The statement and question delegates run right now, before the dialog is published.
            // A null delegate fails here, after the resource manager check.
            InternalShowConfirmationDialog(resourceManager.GetStringSafe(titleId), statementMethod.Invoke(), questionMethod.Invoke(), callback, iconIsVisible);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="confirmButtonTextId">Text for the confirm button</param>
        /// <param name="abortButtonTextId">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        public static void ShowConfirmationDialog(ResourceManager resourceManager, string titleId, Func<string> statementMethod, Func<string> questionMethod, string confirmButtonTextId, string abortButtonTextId, Action<bool?> callback)
        {
            ShowConfirmationDialog(resourceManager, titleId, statementMethod, questionMethod, confirmButtonTextId, abortButtonTextId, callback, true);
        }

        /// <summary>
        /// Show a confirmation dialog. Results will be send to the callback action as
        /// <para>- True: confirmed (Yes)</para>
        /// <para>- False: aborted (No)</para>
        /// <para>- Null: cancel</para>
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="questionMethod">Method to retrieve the question</param>
        /// <param name="confirmButtonTextId">Text for the confirm button</param>
        /// <param name="abortButtonTextId">Text for the abort button</param>
        /// <param name="callback">Callback action after confirm/abort/cancel</param>
        /// <param name="iconIsVisible">Defines if the icon should be shown</param>
        public static void ShowConfirmationDialog(ResourceManager resourceManager, string titleId, Func<string> statementMethod, Func<string> questionMethod, string confirmButtonTextId, string abortButtonTextId, Action<bool?> callback, bool iconIsVisible)
        {
            if (resourceManager == null)
            {
                throw new ArgumentNullException(nameof(resourceManager));
            }

            InternalShowConfirmationDialog(resourceManager.GetStringSafe(titleId), statementMethod.Invoke(), questionMethod.Invoke(), resourceManager.GetStringSafe(confirmButtonTextId), resourceManager.GetStringSafe(abortButtonTextId), callback, iconIsVisible, false, string.Empty, false);
        }

        /// <summary>
        /// The button texts come from this assembly's localization resources, not from the caller's
        /// resource manager.
        /// </summary>
        private static void InternalShowConfirmationDialog(string title, string statement, string question, Action<bool?> callback, bool iconIsVisible, ConfirmationViewModel.DefaultButton defaultButton = ConfirmationViewModel.DefaultButton.Cancel)
        {
            InternalShowConfirmationDialog(title, statement, question, MyResourceManager.GetStringSafe("CommonDialog.Yes"), MyResourceManager.GetStringSafe("CommonDialog.No"), callback, iconIsVisible, false, string.Empty, false, defaultButton);
        }

        /// <summary>
        /// This is the single place where confirmation models are built. Every confirmation
        /// overload ends here with the check box hidden, except that
        /// ShowConfirmationDialog(ConfirmationViewModel, ...) publishes a model it did not build.
        /// </summary>
        private static void InternalShowConfirmationDialog(string title, string statement, string question, string confirmButtonText, string abortButtonText, Action<bool?> callback, bool iconIsVisible, bool checkBoxOptionsIsVisible, string checkBoxQuestion, bool checkBoxIsChecked, ConfirmationViewModel.DefaultButton defaultButton = ConfirmationViewModel.DefaultButton.Cancel)
        {
            if (EventAggregator == null)
            {
                throw new Exception("Cannot get the EventAggregator");
            }

            ConfirmationViewModel confirmationViewModel = new ConfirmationViewModel
            {
                Title = title,
                Statement = statement,
                Question = question,
                ConfirmButtonText = confirmButtonText,
                AbortButtonText = abortButtonText,
                IconIsVisible = iconIsVisible,
                Callback = callback,
                CheckBoxOptionsIsVisible = checkBoxOptionsIsVisible,
                CheckBoxQuestion = checkBoxQuestion,
                CheckBoxIsChecked = checkBoxIsChecked,
                DialogDefaultButton = defaultButton
            };

            // This is fire and forget: the result arrives later through the callback, not as a
            // return value.
            EventAggregator.GetEvent<PubSubEvent<ConfirmationViewModel>>().Publish(confirmationViewModel);
        }

        /// <summary>
        /// Display a dialog that contains the view given in parameters
        /// </summary>
        /// <param name="view">View (usually UserControl)</param>
        /// <param name="title"></param>
        public static void ShowDialog(object view, string title, ResizeMode resizeMode = ResizeMode.NoResize, SizeToContent sizeToContent = SizeToContent.WidthAndHeight, Action actionWhenClosed = null, Func<bool> funcWhenClosing = null, int? width = null, int? height = null, int? minWidth = null, int? minHeight = null, int? maxWidth = null, int? maxHeight = null, bool maximizeHeight = false, bool calculateMaxHeightAndWidth = false)
        {
            // The owner is the window that currently has focus, falling back to the main window
            // when none is active, so the dialog centres over whatever the user is working in. A
            // null view or title still opens a window, just an empty one.
            DefaultDialogWindow dialogWindow = new DefaultDialogWindow
            {
                Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive) ?? Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ResizeMode = resizeMode,
                SizeToContent = sizeToContent,
                Content = view,
                Title = title
            };

            if (width != null)
            {
                dialogWindow.Width = (double) width;
            }

            if (height != null)
            {
                dialogWindow.Height = (double)height;
            }

            if (minWidth != null)
            {
                dialogWindow.MinWidth = (double)minWidth;
            }

            if (minHeight != null)
            {
                dialogWindow.MinHeight = (double)minHeight;
            }

            if (maxWidth != null)
            {
                dialogWindow.MaxWidth = (double)maxWidth;
            }

            if (maxHeight != null)
            {
                dialogWindow.MaxHeight = (double)maxHeight;
            }

            // This runs after the explicit height and maxHeight arguments, so when maximizeHeight
            // is set its height replaces any height passed in.
            if (maximizeHeight)
            {
                // Used to get the dpi resolution for the current screen
                var windowsInteropHelper = new WindowInteropHelper(dialogWindow.Owner);
                // Screen.WorkingArea is in device pixels and excludes the taskbar. It is the
                // screen holding the owner, not necessarily the primary one.
                var workingArea = System.Windows.Forms.Screen.FromHandle(windowsInteropHelper.EnsureHandle()).WorkingArea;

                HwndSource hwndSource = PresentationSource.FromVisual(dialogWindow.Owner) as HwndSource;
                Matrix? transformToDevice = hwndSource?.CompositionTarget?.TransformToDevice;
                // M11 is the horizontal device scale of the owner's surface; without a
                // presentation source it falls back to 1, meaning 96 DPI. For example, at 150 %
                // scaling a 1040 px working height becomes 1040 / 1.5 = 693.3 device-independent
                // units.
                double currentDpi = transformToDevice?.M11 ?? 1;

                // Top and Height only apply to a normal window, so the state is forced before they
                // are set.
                dialogWindow.WindowState = WindowState.Normal;
                dialogWindow.Top = workingArea.Top/currentDpi;
                dialogWindow.Height = workingArea.Height/currentDpi;
            }

            // This runs after the maxWidth and maxHeight arguments, so the screen-derived limits
            // replace them when both are given.
            if (calculateMaxHeightAndWidth)
            {
                // Used to get the dpi resolution for the current screen
                var windowsInteropHelper = new WindowInteropHelper(dialogWindow.Owner);
                var workingArea = System.Windows.Forms.Screen.FromHandle(windowsInteropHelper.EnsureHandle()).WorkingArea;

                HwndSource hwndSource = PresentationSource.FromVisual(dialogWindow.Owner) as HwndSource;
                Matrix? transformToDevice = hwndSource?.CompositionTarget?.TransformToDevice;
                // It uses the same device-to-DIP conversion as above. For example, a 1920 x 1040
                // px working area at scale 1.25 gives limits of 1536 x 832.
                double currentDpi = transformToDevice?.M11 ?? 1;

                dialogWindow.WindowState = WindowState.Normal;
                dialogWindow.MaxWidth = workingArea.Width/currentDpi;
                dialogWindow.MaxHeight = workingArea.Height/currentDpi;
            }

            if (actionWhenClosed != null)
            {
                // The handler is declared before it is assigned so the lambda can refer to itself
                // and detach after the first close. That way the callback runs exactly once and
                // the window does not keep the caller's delegate alive.
                EventHandler eventHandler = null;
                eventHandler = (sender, e) =>
                {
                    ((DefaultDialogWindow)sender).Closed -= eventHandler;

                    actionWhenClosed();
                };

                dialogWindow.Closed += eventHandler;
            }

            if (funcWhenClosing != null)
            {
                CancelEventHandler eventHandler = null;
                // funcWhenClosing decides whether the close may proceed. True lets the window
                // close and detaches the handler. False cancels the close and keeps the handler,
                // so the next close attempt asks again.
                eventHandler = (sender, e) =>
                {
                    DefaultDialogWindow defaultDialogWindow = (DefaultDialogWindow)sender;
                    if (funcWhenClosing())
                    {
                        defaultDialogWindow.Closing -= eventHandler;
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                };

                dialogWindow.Closing += eventHandler;
            }

            // ShowDialog blocks until the window closes, so code after a call to this method runs
            // only once the dialog is gone.
            dialogWindow.ShowDialog();
        }

        /// <summary>
        /// Display a dialog that contains 3 buttons
        /// </summary>
        public static bool? ShowThreeButtonDialog(string title, string message, string button1, string button2, string button3)
        {
            // This stays null unless a button sets it, so closing the window from its title bar
            // gives the same result as Button3.
            bool? threeButtonDialogResult = null;
            ThreeButtonDialogView threeButtonDialogView = new ThreeButtonDialogView
            {
                Message = { Text = message },
                Button1 = { Content = button1 },
                Button2 = { Content = button2 },
                Button3 = { Content = button3 }
            };

            threeButtonDialogView.Button1.Command = new DelegateCommand(() =>
            {
                // The view is the window's content, so its Parent is the DefaultDialogWindow
                // created in ShowDialog. Setting the captured result before Close makes it visible
                // once ShowDialog returns.
                DefaultDialogWindow parentWindow = (DefaultDialogWindow)threeButtonDialogView.Parent;
                threeButtonDialogResult = true;
                parentWindow.Close();
            });

            threeButtonDialogView.Button2.Command = new DelegateCommand(() =>
            {
                DefaultDialogWindow parentWindow = (DefaultDialogWindow)threeButtonDialogView.Parent;
                threeButtonDialogResult = false;
                parentWindow.Close();
            });
            threeButtonDialogView.Button3.Command = new DelegateCommand(() =>
            {
                DefaultDialogWindow parentWindow = (DefaultDialogWindow)threeButtonDialogView.Parent;
                threeButtonDialogResult = null;
                parentWindow.Close();
            });

            // This blocks until one of the three commands closes the window or the user closes it
            // another way.
            ShowDialog(threeButtonDialogView, title);

            // True comes from Button1, false from Button2, and null from Button3 or any other
            // close.
            return threeButtonDialogResult;
        }

        /// <summary>
        /// Display a dialog that contains 3 buttons named "Yes" "No" "Cancel"
        /// </summary>
        public static bool? ShowYesNoCancelDialog(string title, string message)
        {
            // It reads from the same resource base name and assembly as MyResourceManager. Buttons
            // map Yes to true, No to false and Cancel to null.
            ResourceManager localizationResourceManager = new ResourceManager("Ascom.Unite.Presentation.Resources.LocalizationResource", Assembly.GetExecutingAssembly());
            return ShowThreeButtonDialog(title, message, localizationResourceManager.GetString("CommonDialog.Yes"), localizationResourceManager.GetString("CommonDialog.No"), localizationResourceManager.GetString("CommonDialog.Cancel"));
        }
        #endregion

        #region Create command for dialog
        /// <summary>
        /// Create a command to show a information dialog
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="iconType">Icon type</param>
        /// <returns></returns>
        public static DelegateCommand CreateShowInformationDialogCommand(ResourceManager resourceManager, string titleId, string statementId, ModalDialogIconType iconType)
        {
            // The resource lookup happens inside the lambda, so it runs on each execution. Binding
            // ToString of the found string just wraps that fixed text as a Func for the
            // delegate-based overload.
            return new DelegateCommand(() => ShowInformationDialog(resourceManager, titleId, new Func<string>(resourceManager.GetStringSafe(statementId).ToString), iconType));
        }

        /// <summary>
        /// Create a command to show a information dialog
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="iconType">Icon type</param>
        /// <returns></returns>
        public static DelegateCommand CreateShowInformationDialogCommand(ResourceManager resourceManager, string titleId, Func<string> statementMethod, ModalDialogIconType iconType)
        {
            return new DelegateCommand(() => ShowInformationDialog(resourceManager, titleId, statementMethod, iconType));
        }

        /// <summary>
        /// Create a command to show a information dialog
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="iconType">Icon type</param>
        /// <param name="callback">Callback action after ok</param>
        /// <returns></returns>
        public static DelegateCommand CreateShowInformationDialogCommand(ResourceManager resourceManager, string titleId, string statementId, ModalDialogIconType iconType, Action callback)
        {
            return new DelegateCommand(() => ShowInformationDialog(resourceManager, titleId, new Func<string>(resourceManager.GetStringSafe(statementId).ToString), iconType, callback));
        }

        /// <summary>
        /// Create a command to show a information dialog
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="iconType">Icon type</param>
        /// <param name="callback">Callback action after ok</param>
        /// <returns></returns>
        public static DelegateCommand CreateShowInformationDialogCommand(ResourceManager resourceManager, string titleId, Func<string> statementMethod, ModalDialogIconType iconType, Action callback)
        {
            // Unlike the other overloads, this one calls the inner method directly instead of
            // going through ShowInformationDialog.
            return new DelegateCommand(() => InternalShowInformationDialog(resourceManager.GetStringSafe(titleId), statementMethod, iconType, true, callback));
        }
        #endregion

        #region Show Dialog
        /// <summary>
        /// Display an error dialog
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId"></param>
        /// <param name="statement"></param>
        public static void ShowErrorDialog(ResourceManager resourceManager, string titleId, string statement)
        {
            // The statement is passed as a plain string, which selects the overload that fixes
            // MaxWidth at 300 and marks the dialog as important.
            InternalShowInformationDialog(resourceManager.GetStringSafe(titleId), statement, ModalDialogIconType.Error, true, null);
        }

        /// <summary>
        /// Display an information dialog
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="iconType">Icon type</param>
        public static void ShowInformationDialog(ResourceManager resourceManager, string titleId, string statementId, ModalDialogIconType iconType)
        {
            // Here the statement is looked up at once, before publishing. The Func only adapts the
            // string to the delegate-based overload.
            ShowInformationDialog(resourceManager, titleId, new Func<string>(resourceManager.GetStringSafe(statementId).ToString), iconType);
        }

        /// <summary>
        /// Display an information dialog
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="iconType">Icon type</param>
        public static void ShowInformationDialog(ResourceManager resourceManager, string titleId, Func<string> statementMethod, ModalDialogIconType iconType)
        {
            ShowInformationDialog(resourceManager, titleId, statementMethod, iconType, null);
        }

        /// <summary>
        /// Display an information dialog
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="iconType">Icon type</param>
        /// <param name="maxWidth">Max with of the text</param>
        public static void ShowInformationDialog(ResourceManager resourceManager, string titleId, Func<string> statementMethod, ModalDialogIconType iconType, int maxWidth)
        {
            // This is the only public path that lets the caller change the text width from the 300
            // default.
            InternalShowInformationDialog(resourceManager.GetStringSafe(titleId), statementMethod, MyResourceManager.GetStringSafe("CommonDialog.OK"), iconType, true, null, maxWidth);
        }

        /// <summary>
        /// Display an information dialog
        /// </summary>
        /// <param name="titleMethod">Method to retrieve the title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="iconType">Icon type</param>
        public static void ShowInformationDialog(Func<string> titleMethod, Func<string> statementMethod, ModalDialogIconType iconType)
        {
            // The title delegate runs before the statement delegate. The statement delegate runs
            // later, in the inner method.
            InternalShowInformationDialog(titleMethod.Invoke(), statementMethod, iconType, true, null);
        }

        /// <summary>
        /// Display an information dialog
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="iconType">Icon type</param>
        /// <param name="callback">Callback</param>
        public static void ShowInformationDialog(ResourceManager resourceManager, string titleId, string statementId, ModalDialogIconType iconType, Action callback)
        {
            ShowInformationDialog(resourceManager, titleId, new Func<string>(resourceManager.GetStringSafe(statementId).ToString), iconType, callback);
        }

        /// <summary>
        /// Display an information dialog
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="iconType">Icon type</param>
        /// <param name="callback">Callback</param>
        public static void ShowInformationDialog(ResourceManager resourceManager, string titleId, Func<string> statementMethod, ModalDialogIconType iconType, Action callback)
        {
            InternalShowInformationDialog(resourceManager.GetStringSafe(titleId), statementMethod, iconType, true, callback);
        }

        /// <summary>
        /// Display an information dialog
        /// </summary>
        /// <param name="titleMethod">Method to retrieve the title</param>
        /// <param name="statementMethod">Method to retrieve the statement</param>
        /// <param name="iconType">Icon type</param>
        /// <param name="callback">Callback</param>
        public static void ShowInformationDialog(Func<string> titleMethod, Func<string> statementMethod, ModalDialogIconType iconType, Action callback)
        {
            InternalShowInformationDialog(titleMethod.Invoke(), statementMethod, iconType, true, callback);
        }

        /// <summary>
        /// Display an information dialog
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="selectedIntegration">The name of the selected integration</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="iconType">Icon type</param>
        /// <param name="callback">Callback</param>
        public static void ShowInformationDialog(ResourceManager resourceManager, string selectedIntegration, string titleId, string statementId, ModalDialogIconType iconType, Action callback)
        {
            // Keys are prefixed with the integration name and a dot. For example, integration
            // "Foo" with title id "Title" looks up "Foo.Title".
            string titleIdToDisplayInDialog = selectedIntegration + "." + titleId;
            string statementIdToDisplayInDialog = selectedIntegration + "." + statementId;

            ShowInformationDialog(resourceManager, titleIdToDisplayInDialog, new Func<string>(resourceManager.GetStringSafe(statementIdToDisplayInDialog).ToString), iconType, callback);
        }

        /// <summary>
        /// Display an information dialog
        /// </summary>
        /// <param name="resourceManager">Resource manager where the strings are stored</param>
        /// <param name="selectedIntegration">The name of the selected integration</param>
        /// <param name="titleId">Title</param>
        /// <param name="statementId">Statement</param>
        /// <param name="iconType">Icon type</param>
        public static void ShowInformationDialog(ResourceManager resourceManager, string selectedIntegration, string titleId, string statementId, ModalDialogIconType iconType)
        {
            string titleIdToDisplayInDialog = selectedIntegration + "." + titleId;
            string statementIdToDisplayInDialog = selectedIntegration + "." + statementId;

            ShowInformationDialog(resourceManager, titleIdToDisplayInDialog, new Func<string>(resourceManager.GetStringSafe(statementIdToDisplayInDialog).ToString), iconType);
        }

        private static void InternalShowInformationDialog(string title, Func<string> statementMethod, ModalDialogIconType iconType, bool isImportant, Action callback)
        {
            // The OK text always comes from this assembly's resources, whichever resource manager
            // supplied the title.
            InternalShowInformationDialog(title, statementMethod, MyResourceManager.GetStringSafe("CommonDialog.OK"), iconType, isImportant, callback);
        }

        private static void InternalShowInformationDialog(string title, string statement, ModalDialogIconType iconType, bool isImportant, Action callback)
        {
            if (EventAggregator == null)
            {
                throw new Exception("Cannot get the EventAggregator");
            }

            // Like the confirmation path, this only publishes the model. A subscriber shows it and
            // calls the callback after OK, and a null callback is passed through as is.
            EventAggregator.GetEvent<PubSubEvent<InformationViewModel>>().Publish(new InformationViewModel
            {
                Title = title,
                Statement = statement,
                ConfirmButtonText = MyResourceManager.GetStringSafe("CommonDialog.OK"),
                IconType = iconType,
                IsImportant = isImportant,
                Callback = callback,
                MaxWidth = 300
            });
        }

        /// <summary>
        /// maxWidth defaults to 300, matching the fixed width used by the string-statement
        /// overload.
        /// </summary>
        private static void InternalShowInformationDialog(string title, Func<string> statementMethod, string confirmButtonText, ModalDialogIconType iconType, bool isImportant, Action callback, int maxWidth = 300)
        {
            if (EventAggregator == null)
            {
                throw new Exception("Cannot get the EventAggregator");
            }

            // The statement delegate runs here, right before publishing, so a null delegate fails
            // only after the event aggregator check.
            EventAggregator.GetEvent<PubSubEvent<InformationViewModel>>().Publish(new InformationViewModel
            {
                Title = title,
                Statement = statementMethod.Invoke(),
                ConfirmButtonText = confirmButtonText,
                IconType = iconType,
                IsImportant = isImportant,
                Callback = callback,
                MaxWidth = maxWidth
            });
        }
        #endregion
    }
}
