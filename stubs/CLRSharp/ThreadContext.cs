// Stand-in for CLRSharp (the minigame IL interpreter): the execution context methods are invoked in.
namespace CLRSharp
{
    public class ThreadContext
    {
        public readonly CLRSharp_Environment environment;

        public ThreadContext(CLRSharp_Environment env)
        {
            environment = env;
        }
    }
}
