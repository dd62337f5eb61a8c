namespace FenveVo.Controls
{
    public class dummyStatistics
    { }

    public class ModeValue
    {
        public double si;
        public int cnt;

        public ModeValue(double siValue)
        {
            si = siValue;
            cnt = 1;
        }
    }
}
