/*
 * Base class for the view models. It supplies Prism property notification, a designer check, a
 * per-instance localized strings object, and the Initialize and Unload hooks through which shared
 * services arrive.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.LocalizedResources;
using Prism.Mvvm;


namespace Ascom.Unite.Assign.Common
{
    public abstract class ViewModelBase : BindableBase
    {
        protected IShellViewModel ShellViewModel;
        protected IUniteFacade UniteFacade;

        /// <summary>
        /// A single shared control is enough to ask whether the code is running inside a designer.
        /// </summary>
        private static readonly Control DesignModeElement = new Control();

        public bool InDesignMode
        {
            get { return DesignerProperties.GetIsInDesignMode ( DesignModeElement ); }
        }

        public static bool InDesignModeStatic
        {
            get { return DesignerProperties.GetIsInDesignMode(DesignModeElement); }
        }

        /// <summary>
        /// Overrides must call this first, or ShellViewModel and UniteFacade stay null.
        /// </summary>
        public virtual void Initialize(IShellViewModel svm, IUniteFacade facade)
        {
            ShellViewModel = svm;
            UniteFacade = facade;
        }

        /// <summary>
        /// Unload is an empty hook; derived view models override it when they have cleanup.
        /// </summary>
        public virtual void Unload() { }

        public Strings LocalizedStrings { get; } = new Strings();
    }
}
