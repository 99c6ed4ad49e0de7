/*
 * Generic step contract: a handler maps one input of type T1 to a result of type T2.
 */
namespace ProbeEndPoint.Steps
{
    public interface IProbeHandler<T1, T2>
    {
        T2 Handle(T1 data);
    }
}
