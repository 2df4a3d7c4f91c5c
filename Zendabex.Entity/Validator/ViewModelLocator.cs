/*
 * Provides an attached bool that, when set to true on a page or other bindable object, replaces
 * its binding context with a new view model found by reflection. Each true setting scans all
 * loaded non-dynamic assemblies again, with no cache, and GetTypesSafe lets the scan go on past
 * assemblies whose types only partly load.
 */
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Zendabex.Entity.Validator
{
    /// <summary>
    /// AutoWireViewModel="True" on a page sets its BindingContext to a new instance of the view
    /// model named after it: X.Views.Page gets X.ViewModel.PageViewModel, else any loaded
    /// PageViewModel with a parameterless constructor. Pages without one are left as they are.
    /// </summary>
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutoWireViewModelProperty =
            BindableProperty.CreateAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), false,
                propertyChanged: OnAutoWireViewModelChanged);

        public static bool GetAutoWireViewModel(BindableObject bindable)
        {
            return (bool)bindable.GetValue(AutoWireViewModelProperty);
        }

        public static void SetAutoWireViewModel(BindableObject bindable, bool value)
        {
            bindable.SetValue(AutoWireViewModelProperty, value);
        }

        private static void OnAutoWireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only a change to true acts; setting false later leaves the view model in place.
            if (!(newValue is bool) || !(bool)newValue)
            {
                return;
            }
            Type viewType = bindable.GetType();
            string viewModelName = viewType.Name + "ViewModel";
            // Every .Views segment is swapped, so for GARVANEX.Views.Agent the preferred type is
            // GARVANEX.ViewModel.AgentViewModel.
            string conventionName = (viewType.Namespace ?? string.Empty).Replace(".Views", ".ViewModel") + "." + viewModelName;
            var candidates = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(a => GetTypesSafe(a))
                .Where(t => t.Name == viewModelName && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .OrderBy(t => t.FullName == conventionName ? 0 : 1)
                .ToList();
            if (candidates.Count > 0)
            {
                bindable.BindingContext = Activator.CreateInstance(candidates[0]);
            }
        }

        private static Type[] GetTypesSafe(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
