/*
 * Holds a level grid of typed cells in two forms: a two-dimensional array indexed by x and y, and
 * a flat array. Each form is built lazily from the other in x-major order, so the flat index of
 * cell (x, y) is x × MaxY + y. Levels is a separate holder for a list of file names.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace OrboxC.Level
{
	public class Levels
	{
		public Levels()
		{
			this.Files = new List<string>();
		}

		public List<string> Files { get; set; }
    }
    public class Map
  {
    private MapItem[] items;
    private MapItem[,] maps;

    public int MaxX { get; set; }
    public int MaxY { get; set; }
    public int Goal { get; set; }


    public Map()
    {
    }

    public Map(int maxX, int maxY, int goal)
    {
      this.maps = new MapItem[maxX, maxY];
      this.MaxX = maxX;
      this.MaxY = maxY;

      this.Goal = goal;
    }

    /// <summary>
    /// Flattened on first read and then cached. With MaxX = 3 and MaxY = 2, cell (1, 1) lands at
    /// index 1 × 2 + 1 = 3.
    /// </summary>
    public MapItem[] Items
    {
      get
      {
        if (this.items == null)
        {
          int value = 0;
          this.items = new MapItem[this.MaxX * this.MaxY];
          for (int x = 0; x < this.MaxX; x++)
          {
            for (int y = 0; y < this.MaxY; y++)
            {
              this.items[value] = this.maps[x, y];
              value++;
            }
          }
        }
        return this.items;
      }
      set
      {
        this.items = value;
      }
    }

    /// <summary>
    /// Rebuilds the grid from Items when only the flat form is set, using the same x-major order as
    /// the Items getter.
    /// </summary>
    protected MapItem[,] Maps
    {
      get
      {
        if (this.maps == null)
        {
          int value = 0;
          this.maps = new MapItem[this.MaxX, this.MaxY];
          for (int x = 0; x < this.MaxX; x++)
          {
            for (int y = 0; y < this.MaxY; y++)
            {
              this.maps[x, y] = items[value];
              value++;
            }
          }
        }
        return this.maps;
      }
    }

    public void Add(int x, int y, string type)
    {
      var item = new MapItem
      {
        X = x,
        Y = y,
        Type = type
      };
      this.maps[x, y] = item;
    }

    /// <summary>
    /// Reads through Maps so that a map populated only through Items can still be indexed.
    /// </summary>
    public MapItem? this[int x, int y]
    {
      get
      {
        return this.Maps[x, y];
      }
    }
  }

  public struct MapItem
  {
    public int X { get; set; }
    public int Y { get; set; }

    public string Type { get; set; }
  }

}
