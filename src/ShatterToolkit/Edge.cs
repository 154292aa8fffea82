namespace ShatterToolkit
{
    public class Edge
    {
    }
}
