public class GarbageCodeInterface : SingletonBase<GarbageCodeInterface>
{
    public void Next()
    {
    }
}
