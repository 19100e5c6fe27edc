// Stand-in for the QuickType-generated JSON models' namespace, which src names in a using but takes no type from.
namespace QuickType { }
