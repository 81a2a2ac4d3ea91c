public interface IWindowManager
{
}
