// Stand-in for the DoozyUI asset-store package (a UI package): Inventory.cs imports its namespace
// and uses nothing from it, so the namespace is all there is.
namespace DoozyUI { }
