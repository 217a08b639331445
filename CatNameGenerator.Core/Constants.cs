using MvvmCross.ViewModels;

namespace CatNameGenerator.Core
{
    public static class Constants
    {
        /// <summary>
        /// Read by the Droid presenter, which starts the target activity on a cleared back stack.
        /// </summary>
        public static readonly MvxBundle ClearBackStackBundle = new(new Dictionary<string, string> { { "ClearBackStack", "True" } });
    }
}
