using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OrboxC.Core.Entities.GameModels;

namespace OrboxC.Core.Entities
{
    /// <summary>
    /// The orb's path in the order its steps were added.
    /// </summary>
    public class WayPointCollection : IEnumerable<WayPoint>
    {
        private readonly List<WayPoint> wayPoints = new List<WayPoint>();

        public WayPointCollection(int scorePerWayPoint)
        {
            ScorePerWayPoint = scorePerWayPoint;
        }

        public int ScorePerWayPoint { get; private set; }

        /// <summary>
        /// The first step not yet travelled; null while the orb stands still.
        /// </summary>
        public WayPoint Current
        {
            get { return wayPoints.FirstOrDefault(item => item.TravelLeft > 0); }
        }

        public void Add(WayPoint wayPoint)
        {
            wayPoints.Add(wayPoint);
        }

        /// <summary>
        /// A step from the figure's cell to the cell x, y away, taking Player.PlayerSpeed seconds
        /// a cell.
        /// </summary>
        public void Add(IFigure figure, int x, int y)
        {
            float travelTime = Player.PlayerSpeed * (Math.Abs(x) + Math.Abs(y));
            Add(new WayPoint
                    {
                        FromX = figure.ClientX,
                        FromY = figure.ClientY,
                        ToX = figure.ClientX + x,
                        ToY = figure.ClientY + y,
                        TravelTime = travelTime,
                        TravelLeft = travelTime
                    });
        }

        public int GetScore()
        {
            return wayPoints.Count * ScorePerWayPoint;
        }

        public void Clear()
        {
            wayPoints.Clear();
        }

        public IEnumerator<WayPoint> GetEnumerator()
        {
            return wayPoints.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
