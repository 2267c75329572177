// Stand-in for Beebyte Obfuscator's attributes: [DoNotFake] marks classes the obfuscator leaves without fake methods; nothing else.
namespace Beebyte.Obfuscator
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    public class DoNotFakeAttribute : System.Attribute { }
}
