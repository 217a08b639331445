// Namespaces the app names in usings but calls nothing from.
namespace MvvmCross.Base { internal static class NamespaceMarker { } }
namespace MvvmCross.Logging { internal static class NamespaceMarker { } }
namespace MvvmCross.Presenters { internal static class NamespaceMarker { } }
