// Stand-in for QFSW's Quantum Console, the in-game developer console overlay: nothing is drawn, so a line given to it
// goes nowhere (the game logs the same line through Debug.Log and the "OnLuaConsoleMessage" event).
namespace QFSW.QC
{
    public class QuantumConsole
    {
        public static void LogToConsole(string logText) { }
    }
}
