// Stand-in for the game's native "native-lib" library: FooBarMethod, which InventoryPopup.Init calls and whose
// result it ignores; it does nothing.
void FooBarMethod(void)
{
}
