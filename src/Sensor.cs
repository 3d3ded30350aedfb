namespace SGPI
{
    //holds the latest reading of each Scribbler sensor
    public class Sensor
    {
        public int ObsLeft; //obstacle sensors, nonzero when an obstacle is seen
        public int ObsRight;
        public int LineLeft; //line sensors, nonzero when a line is seen
        public int LineRight;
        public int LightLeft; //light sensors, raw counts
        public int LightRight;
        public int LightCenter;
    }
}
