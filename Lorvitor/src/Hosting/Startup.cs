namespace Hosting {
    internal class Startup {
    }
}
