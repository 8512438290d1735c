/*
 * Tests for the gpx class that build a document through its Metadata, AddWaypoint and Track calls,
 * serialize it, and re-parse the text with LINQ to XML to check the GPX 1.1 elements it writes.
 * Each test starts from its own new gpx, so no state is shared beyond the static constants. Track
 * tests rely on call order: New starts the track, AddPoint fills the last segment and
 * CreateSegment opens another. The Deserialize tests check that reading text back reproduces it,
 * including elements the setters never write, and that rejected input leaves the document as it
 * was.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using GPS_tracking;
using Xunit;

public class GpxTests {
    /// <summary>
    /// Every element lookup must be qualified with this namespace, because the written elements
    /// live in it; an unqualified name like "metadata" would find nothing and return null.
    /// </summary>
    static readonly XNamespace G = "http://www.topografix.com/GPX/1/1";
    /// <summary>
    /// Kind is Utc so that it compares equal to times parsed back and passed through
    /// ToUniversalTime.
    /// </summary>
    static readonly DateTime T0 = new DateTime(2026, 12, 13, 8, 0, 0, DateTimeKind.Utc);
    static readonly DateTime T1 = T0.AddMinutes(30);

    /// <summary>
    /// Re-parses the serialized text on each call, so assertions check what was written rather than
    /// in-memory state.
    /// </summary>
    static XElement Root(gpx g) => XDocument.Parse(g.Serialize()).Root;

    [Fact]
    public void MetadataSettersWriteNameDescAuthorAndTime() {
        gpx g = new gpx();
        g.Metadata.Name("Walk");
        g.Metadata.Description("Around the lake");
        g.Metadata.Author("Ann");
        g.Metadata.Time(T0);

        XElement m = Root(g).Element(G + "metadata");
        Assert.Equal("Walk", (string)m.Element(G + "name"));
        Assert.Equal("Around the lake", (string)m.Element(G + "desc"));
        Assert.Equal("Ann", (string)m.Element(G + "author").Element(G + "name"));
        // ToUniversalTime lets the comparison hold however the parsed time's kind comes out.
        Assert.Equal(T0, ((DateTime)m.Element(G + "time")).ToUniversalTime());
    }

    [Fact]
    public void EachWaypointIsWrittenWithLatLonEleAndTime() {
        gpx g = new gpx();
        g.AddWaypoint(T0, 47.5, 8.25, 400f);
        g.AddWaypoint(T1, -33.75, 151.125, 12.5f);

        XElement[] wpt = Root(g).Elements(G + "wpt").ToArray();
        Assert.Equal(2, wpt.Length);
        Assert.Equal(new[] { 47.5, -33.75 }, wpt.Select(w => (double)w.Attribute("lat")));
        Assert.Equal(new[] { 8.25, 151.125 }, wpt.Select(w => (double)w.Attribute("lon")));
        Assert.Equal(new[] { 400f, 12.5f }, wpt.Select(w => (float)w.Element(G + "ele")));
        Assert.Equal(new[] { T0, T1 }, wpt.Select(w => ((DateTime)w.Element(G + "time")).ToUniversalTime()));
        // A waypoint added without a name must not get an empty name element.
        Assert.All(wpt, w => Assert.Null(w.Element(G + "name")));
    }

    [Fact]
    public void PointsGoToTheLastSegment() {
        gpx g = new gpx();
        g.Track.New("Loop");
        g.Track.AddPoint(T0, "", 47.1, 8.1, 400m);
        g.Track.CreateSegment();
        g.Track.AddPoint(T0.AddMinutes(1), "", 47.2, 8.2, 401m, 7, 1.2m, 1.8m);
        g.Track.AddPoint(T0.AddMinutes(2), "", 47.3, 8.3, 402m, 0, 0m, 0m);

        XElement trk = Root(g).Element(G + "trk");
        // Two segments after one CreateSegment, so New itself opens the first segment, and the
        // name precedes them.
        Assert.Equal(new[] { "name", "trkseg", "trkseg" }, trk.Elements().Select(e => e.Name.LocalName));
        Assert.Equal("Loop", (string)trk.Element(G + "name"));
        XElement[] segs = trk.Elements(G + "trkseg").ToArray();
        Assert.Equal(2, segs.Length);
        XElement first = segs[0].Elements(G + "trkpt").Single();
        Assert.Equal(47.1, (double)first.Attribute("lat"));
        Assert.Equal(400m, (decimal)first.Element(G + "ele"));
        Assert.Equal(T0, ((DateTime)first.Element(G + "time")).ToUniversalTime());
        Assert.Null(first.Element(G + "sat"));
        Assert.Null(first.Element(G + "hdop"));
        Assert.Null(first.Element(G + "vdop"));

        XElement[] second = segs[1].Elements(G + "trkpt").ToArray();
        Assert.Equal(new[] { 47.2, 47.3 }, second.Select(p => (double)p.Attribute("lat")));
        // Fixes the child order inside a trkpt, not only which children exist.
        Assert.Equal(new[] { "ele", "time", "sat", "hdop", "vdop" }, second[0].Elements().Select(e => e.Name.LocalName));
        Assert.Equal(new[] { 7, 0 }, second.Select(p => (int)p.Element(G + "sat")));
        Assert.Equal(new[] { 1.2m, 0m }, second.Select(p => (decimal)p.Element(G + "hdop")));
        Assert.Equal(new[] { 1.8m, 0m }, second.Select(p => (decimal)p.Element(G + "vdop")));
    }

    [Fact]
    public void NewAgainDropsTheEarlierSegments() {
        gpx g = new gpx();
        g.Track.New("First");
        g.Track.AddPoint(T0, "", 47.1, 8.1, 400m);
        g.Track.CreateSegment();
        // Calling New again leaves a single segment holding only the later point, with the new
        // name.
        g.Track.New("Second");
        g.Track.AddPoint(T0, "", 47.9, 8.9, 500m);

        XElement trk = Root(g).Element(G + "trk");
        Assert.Equal("Second", (string)trk.Element(G + "name"));
        Assert.Equal(47.9, (double)trk.Elements(G + "trkseg").Single().Elements(G + "trkpt").Single().Attribute("lat"));
    }

    [Fact]
    public void SerializeWritesAGpx11RootWithoutTrkBeforeNew() {
        // Without New, no trk is written at all, not even an empty one.
        XElement root = Root(new gpx());
        Assert.Equal(G + "gpx", root.Name);
        Assert.Equal("1.1", (string)root.Attribute("version"));
        Assert.False(string.IsNullOrEmpty((string)root.Attribute("creator")));
        Assert.Null(root.Element(G + "trk"));
    }

    [Fact]
    public void DeserializeReadsTheTextBackAndTheWrappersActOnIt() {
        gpx source = new gpx();
        source.Metadata.Name("Walk");
        source.AddWaypoint(T0, 47.5, 8.25, 400f);
        source.Track.New("Loop");
        source.Track.AddPoint(T0, "", 47.1, 8.1, 400m);
        source.Track.CreateSegment();
        source.Track.AddPoint(T0, "", 47.2, 8.2, 401m, 7, 1.2m, 1.8m);
        string text = source.Serialize();

        gpx read = new gpx();
        // This name must not survive; Deserialize replaces the whole document.
        read.Metadata.Name("Replaced");
        read.Deserialize(text);
        Assert.Equal(text, read.Serialize());

        read.Metadata.Name("Renamed");
        // After reading, AddPoint appends to the last segment that was read, so the wrappers act
        // on the loaded data.
        read.Track.AddPoint(T0, "", 47.3, 8.3, 402m);
        XElement root = Root(read);
        Assert.Equal("Renamed", (string)root.Element(G + "metadata").Element(G + "name"));
        XElement[] segs = root.Element(G + "trk").Elements(G + "trkseg").ToArray();
        Assert.Equal(2, segs.Length);
        Assert.Equal(new[] { 47.2, 47.3 }, segs[1].Elements(G + "trkpt").Select(p => (double)p.Attribute("lat")));
    }

    [Fact]
    public void DeserializeOfAnotherWritersFileWritesItBackUnchanged() {
        string text = @"<gpx xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" version=""1.1"" creator=""other"" xmlns=""http://www.topografix.com/GPX/1/1"">
  <metadata>
    <author><name>Ann</name><email id=""ann"" domain=""example.org"" /><link href=""https://example.org/ann""><text>Ann</text></link></author>
    <copyright author=""Ann""><year>2026</year><license>https://example.org/license</license></copyright>
    <link href=""https://example.org/a""><text>A</text><type>text/html</type></link>
    <link href=""https://example.org/b"" />
  </metadata>
  <wpt lat=""47.5"" lon=""8.25""><name>No ele or time</name></wpt>
  <trk><trkseg><trkpt lat=""47.1"" lon=""8.1""><ele>400</ele><magvar>2.5</magvar><name>No time</name></trkpt></trkseg></trk>
</gpx>";
        gpx g = new gpx();
        g.Deserialize(text);
        // The serialized text is the failure message, so a mismatch shows what was written.
        Assert.True(XNode.DeepEquals(XDocument.Parse(text).Root, Root(g)), g.Serialize());
    }

    [Fact]
    public void DeserializeOfTextThatIsNotGpxThrowsAndKeepsTheDocument() {
        gpx g = new gpx();
        g.Metadata.Name("Kept");
        string before = g.Serialize();

        Assert.Throws<InvalidOperationException>(() => g.Deserialize("<kml xmlns=\"http://www.opengis.net/kml/2.2\"/>"));
        Assert.Equal(before, g.Serialize());
    }
}
