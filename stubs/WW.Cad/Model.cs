// Stand-in for Wout Ware CadLib (WW.Math, WW.Cad.Model, .Tables, .Entities): the DXF drawing model that ZALROVEX builds and reads.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Math;

namespace WW.Math
{
    public struct Point2D { public double X, Y; public Point2D(double x, double y) { X = x; Y = y; } }
    public struct Point3D
    {
        public double X, Y, Z;
        public Point3D(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Point3D(Point2D p, double z) : this(p.X, p.Y, z) { }
    }
    public struct Vector3D { public double X, Y, Z; public Vector3D(double x, double y, double z) { X = x; Y = y; Z = z; } }
}

namespace WW.Cad.Model
{
    /// <summary>
    /// Only R12 is defined here; CadLib's DxfVersion lists many more releases.
    /// </summary>
    public enum DxfVersion { AutoCad12 = 1009 }

    public class DxfModel
    {
        public DxfModel(DxfVersion version) { Version = version; }
        public DxfVersion Version { get; }
        public List<DxfEntity> Entities { get; } = new List<DxfEntity>();
        public DxfTable<DxfLayer> Layers { get; } = new DxfTable<DxfLayer>();
        public DxfTable<DxfLineType> LineTypes { get; } = new DxfTable<DxfLineType>();
        public List<DxfVPort> VPorts { get; } = new List<DxfVPort>();
    }

    /// <summary>Table records looked up by name, as DXF does (case-insensitive).</summary>
    public class DxfTable<T> : KeyedCollection<string, T> where T : DxfTableRecord
    {
        public DxfTable() : base(System.StringComparer.OrdinalIgnoreCase) { }
        protected override string GetKeyForItem(T item) => item.Name;
    }
}

namespace WW.Cad.Model.Tables
{
    public abstract class DxfTableRecord { public string Name { get; protected set; } }
    public class DxfLayer : DxfTableRecord
    {
        public DxfLayer(string name) { Name = name; }
        public Color Color { get; set; } = Color.White;
    }
    public class DxfLineType : DxfTableRecord
    {
        public DxfLineType(string name, string description, double[] pattern) { Name = name; Description = description; Pattern = pattern; }
        public string Description { get; }
        public double[] Pattern { get; }
    }
    public class DxfVPort : DxfTableRecord
    {
        public DxfVPort(string name) { Name = name; }
        public Point3D Target { get; set; }
        public double Height { get; set; } = 1;
        public double AspectRatio { get; set; } = 1;
    }
}

namespace WW.Cad.Model.Entities
{
    public abstract class DxfEntity
    {
        /// <summary>
        /// A plain System.Drawing.Color, with Empty meaning by layer; CadLib gives entity and layer
        /// colours its own EntityColor type with explicit ByLayer and ByBlock values.
        /// </summary>
        internal Color OwnColor;
        public abstract string EntityType { get; }
        /// <summary>The entity's own colour, else (by layer) its layer's.</summary>
        public Color Color { get => OwnColor.IsEmpty && Layer != null ? Layer.Color : OwnColor; set => OwnColor = value; }
        public DxfLayer Layer { get; set; }
        public DxfLineType LineType { get; set; }
    }
    public class DxfPoint : DxfEntity
    {
        public DxfPoint(Point2D p) { Position = new Point3D(p, 0); }
        public override string EntityType => "POINT";
        public Point3D Position { get; set; }
    }
    public class DxfLine : DxfEntity
    {
        public DxfLine(Point2D start, Point2D end) { Start = new Point3D(start, 0); End = new Point3D(end, 0); }
        public override string EntityType => "LINE";
        public Point3D Start { get; set; }
        public Point3D End { get; set; }
    }
    public class DxfCircle : DxfEntity
    {
        public DxfCircle(Point3D center, double radius) { Center = center; Radius = radius; }
        public override string EntityType => "CIRCLE";
        public Point3D Center { get; set; }
        public double Radius { get; set; }
    }
    /// <summary>Angles in radians, counter-clockwise from start to end.</summary>
    public class DxfArc : DxfEntity
    {
        public override string EntityType => "ARC";
        public Point3D Center { get; set; }
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
    }
    public class DxfText : DxfEntity
    {
        public DxfText(string text, Point3D position, double height) { Text = text; AlignmentPoint1 = position; Height = height; }
        public override string EntityType => "TEXT";
        public string Text { get; set; }
        /// <summary>Insertion point (group 10).</summary>
        public Point3D AlignmentPoint1 { get; set; }
        public double Height { get; set; }
        /// <summary>Radians.</summary>
        public double Rotation { get; set; }
    }
    public class DxfVertex2D { public double X, Y; public DxfVertex2D(double x, double y) { X = x; Y = y; } }
    public class DxfPolyline2D : DxfEntity
    {
        public override string EntityType => "POLYLINE";
        public List<DxfVertex2D> Vertices { get; } = new List<DxfVertex2D>();
        public bool Closed { get; set; }
    }
    public class DxfLwPolyline : DxfEntity
    {
        public struct Vertex { public double X, Y; public Vertex(double x, double y) { X = x; Y = y; } }
        public override string EntityType => "LWPOLYLINE";
        public List<Vertex> Vertices { get; } = new List<Vertex>();
        public bool Closed { get; set; }
    }
    public class DxfEllipse : DxfEntity
    {
        public DxfEllipse(Point3D center, Vector3D majorAxisEndPoint, double axisRatio) { Center = center; MajorAxisEndPoint = majorAxisEndPoint; AxisRatio = axisRatio; }
        public override string EntityType => "ELLIPSE";
        public Point3D Center { get; set; }
        /// <summary>Major axis as a vector from the centre.</summary>
        public Vector3D MajorAxisEndPoint { get; set; }
        public double AxisRatio { get; set; }
    }
}
