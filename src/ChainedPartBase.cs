public class ChainedPartBase
{
}
