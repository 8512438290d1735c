using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace GPS_tracking {
    public interface IGPS_tracking {
        void AddMetaData(string param, string value);
        void AddSample();
    }
    #region GPX wrapper class

    public class gpx {
        GpxRoot gpxSchema;
        /// <summary>
        /// Track and Metadata keep a reference to this gpx and read gpxSchema on every call, so
        /// after Deserialize replaces the root they work on the newly read document.
        /// </summary>
        public track Track { get; }
        public metadata Metadata { get;  }
        public gpx() {
            this.Track = new track(this);
            this.Metadata = new metadata(this);
            // The wrappers are built before the root, which is fine because they only reach
            // gpxSchema when a method is called, not when they are constructed.
            gpxSchema = new GpxRoot();
        }

        public void AddWaypoint(DateTime dt, double dLatitude, double dLongitude, float fElevation) {
            gpxSchema.wpt.Add( new GpxRoot.WaypointType(null, dLatitude,dLongitude, fElevation ) { time = dt });
        }

        public string Serialize() {
            try {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Declares the xsd prefix on the root element so the output carries that namespace
                // declaration.
                ns.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                // The serializer is created from the runtime type of the current root on every
                // call.
                XmlSerializer serializer = new XmlSerializer(gpxSchema.GetType());
                StringWriter writer = new StringWriter();
                serializer.Serialize(writer, gpxSchema, ns);
                return writer.ToString();
            } catch (Exception) { throw; }
        }

        public void Deserialize(string s) {
            try {
                XmlSerializer serializer = new XmlSerializer(gpxSchema.GetType());
                StringReader reader = new StringReader(s);
                // DTDs are ignored and no resolver is set, so no external entities or schemas are
                // fetched while reading.
                XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null });
                // The root is replaced only after a successful read, so on a parse error the
                // exception propagates and the previous document is kept.
                gpxSchema = (GpxRoot) serializer.Deserialize(xmlReader);
            } catch (Exception) { throw; }
        }

        #region GPX Format Schema

        [XmlRoot(ElementName = "gpx", Namespace = "http://www.topografix.com/GPX/1/1", IsNullable = false)]
        public class GpxRoot {
            /// <summary>
            /// The waypoint list and metadata are created here so AddWaypoint and the metadata
            /// setters need no null checks, while trk is left null until a track is started.
            /// </summary>
            public GpxRoot() {
                wpt = new List<WaypointType>();
                Metadata = new MetadataType();
                // Written as the version attribute of the gpx root.
                Version = "1.1";
                Creator = "Cynelia tmPod BinaryParser v1.0"; }

            [XmlElement(ElementName = "metadata")]
            public MetadataType Metadata { get; set; }
            /// <summary>
            /// Gets or sets the version.
            /// </summary>
            /// <value>The version.</value>
            [XmlAttribute(AttributeName = "version")]
            public string Version { get; set; }

            /// <summary>
            /// Gets or sets the creator.
            /// </summary>
            /// <value>The creator.</value>
            [XmlAttribute(AttributeName = "creator")]
            public string Creator { get; set; }
            /// <summary>
            /// Gets or sets the wpt.
            /// </summary>
            /// <value>The wpt.</value>
            [XmlElement(ElementName = "wpt")]
            public List<WaypointType> wpt { get; set; }

            /// <summary>
            /// Gets or sets the TRK.
            /// </summary>
            /// <value>The TRK.</value>
            [XmlElement(ElementName = "trk")]
            public TrackType trk { get; set; }
            

            /// <summary>
            /// Class WptType.
            /// </summary>
            [XmlRoot(ElementName = "wptType")]
            public class Point {
                public Point() {}
                public Point(double latitude, double longitude) {
                    this.dLatitude = latitude;  
                    this.dLongitude = longitude;
                }
                public Point(DateTime time, double latitude, double longitude, decimal elevation) 
                    : this(latitude, longitude) {
                    this.time = time;
                    mElevation = elevation;
                }
                public Point(DateTime time, double latitude, double longitude, decimal elevation, Byte? sat)
                    : this(time, latitude, longitude, elevation) {
                    ucSat = sat;                  
                }
                public Point(DateTime time, double latitude, double longitude, decimal elevation, Byte? sat, decimal? hdop, decimal? vdop) 
                    : this(time, latitude, longitude, elevation) {
                    this.ucSat = sat;
                    this.mHdop = hdop;
                    this.mVdop = vdop;
                }
                /// <summary>
                /// Gets or sets the d latitude.
                /// </summary>
                /// <value>The d latitude.</value>
                [XmlAttribute(AttributeName = "lat")]
                public double dLatitude { get; set; }
                /// <summary>
                /// Gets or sets the d longitude.
                /// </summary>
                /// <value>The d longitude.</value>
                [XmlAttribute(AttributeName = "lon")]
                public double dLongitude { get; set; }
                /// <summary>
                /// Gets or sets the ele.
                /// </summary>
                /// <value>The ele.</value>
                [XmlElement(ElementName = "ele")]
                public decimal? mElevation { get; set; }
                /// <summary>
                /// XmlSerializer calls ShouldSerialize&lt;Property&gt; and omits the ele element
                /// when no elevation is set. The same pattern keeps magvar, geoidheight, sat, vdop,
                /// hdop and pdop out of the output when they are null.
                /// </summary>
                public bool ShouldSerializemElevation() { return mElevation.HasValue; }
                /// <summary>
                /// Gets or sets the time.
                /// </summary>
                /// <value>The time.</value>
                [XmlElement(ElementName = "time")]
                public DateTime? time { get; set; }
                public bool ShouldSerializetime() { return time.HasValue; }
                /// <summary>
                /// Gets or sets the magvar.
                /// </summary>
                /// <value>The magvar.</value>
                [XmlElement(ElementName = "magvar")]
                public decimal? mMagvar{ get; set; }
                public bool ShouldSerializemMagvar() { return mMagvar.HasValue; }
                /// <summary>
                /// Gets or sets the geoidheight.
                /// </summary>
                /// <value>The geoidheight.</value>
                [XmlElement(ElementName = "geoidheight")]
                public decimal? mGeoidheight { get; set; }
                public bool ShouldSerializemGeoidheight() { return mGeoidheight.HasValue; }
                /// <summary>
                /// Gets or sets the name.
                /// </summary>
                /// <value>The name.</value>
                [XmlElement(ElementName = "name")]
                public string sName { get; set; }
                /// <summary>
                /// Gets or sets the comment.
                /// </summary>
                /// <value>The comment.</value>
                [XmlElement(ElementName = "cmt")]
                public string sComment { get; set; }
                /// <summary>
                /// Gets or sets the fix string.
                /// </summary>
                /// <value>The fix.</value>
                [XmlElement(ElementName = "fix")]
                public string sFix { get; set; }
                /// <summary>
                /// Gets or sets the sat.
                /// </summary>
                /// <value>The sat.</value>
                [XmlElement(ElementName = "sat")]
                public Byte? ucSat { get; set; }
                /// <summary>
                /// The byte range limits the satellite count to 0–255.
                /// </summary>
                public bool ShouldSerializeucSat() { return ucSat.HasValue; }
                /// <summary>
                /// Gets or sets the hdop.
                /// </summary>
                /// <value>The hdop.</value>
                [XmlElement(ElementName = "hdop")]
                public decimal? mHdop { get; set; }
                public bool ShouldSerializemHdop() { return mHdop.HasValue; }
                /// <summary>
                /// Gets or sets the vdop.
                /// </summary>
                /// <value>The vdop.</value>
                [XmlElement(ElementName = "vdop")]
                public decimal? mVdop { get; set; }
                public bool ShouldSerializemVdop() { return mVdop.HasValue; }
                /// <summary>
                /// Gets or sets the pdop.
                /// </summary>
                /// <value>The pdop.</value>
                [XmlElement(ElementName = "pdop")]
                public decimal? mPdop { get; set; }
                public bool ShouldSerializemPdop() { return mPdop.HasValue; }
            }

            /// <summary>
            /// Class MetadataType.
            /// </summary>
            public class MetadataType {
                /// <summary>
                /// Gets or sets the name.
                /// </summary>
                /// <value>The name.</value>
                [XmlElement(ElementName = "name")]
                public string Name { get; set; }
                [XmlElement(ElementName = "desc")]
                public string Desc { get; set; }
                /// <summary>
                /// Gets or sets the author.
                /// </summary>
                /// <value>The author.</value>
                [XmlElement(ElementName = "author")]
                public PersonType Author { get; set; }
                /// <summary>
                /// Gets or sets the copyright.
                /// </summary>
                /// <value>The copyright.</value>
                [XmlElement(ElementName = "copyright")]
                public CopyrightType Copyright { get; set; }
                /// <summary>
                /// Gets or sets the links; GPX allows any number of them.
                /// </summary>
                /// <value>The links.</value>
                [XmlElement(ElementName = "link")]
                public List<LinkType> Link { get; set; }
                /// <summary>
                /// Gets or sets the time.
                /// </summary>
                /// <value>The time.</value>
                [XmlElement(ElementName = "time")]
                public DateTime? Time { get; set; }
                public bool ShouldSerializeTime() { return Time.HasValue; }
                /// <summary>
                /// Gets or sets the keywords.
                /// </summary>
                /// <value>The keywords.</value>
                [XmlElement(ElementName = "keywords")]
                public string Keywords { get; set; }
            }

            /// <summary>
            /// Class PersonType: the author of the document, as name, email and link elements.
            /// </summary>
            public class PersonType {
                [XmlElement(ElementName = "name")]
                public string Name { get; set; }
                [XmlElement(ElementName = "email")]
                public EmailType Email { get; set; }
                [XmlElement(ElementName = "link")]
                public LinkType Link { get; set; }
            }

            /// <summary>
            /// Class EmailType: an address split into its id and domain attributes.
            /// </summary>
            public class EmailType {
                [XmlAttribute(AttributeName = "id")]
                public string Id { get; set; }
                [XmlAttribute(AttributeName = "domain")]
                public string Domain { get; set; }
            }

            /// <summary>
            /// Class LinkType: an href attribute with optional text and type elements.
            /// </summary>
            public class LinkType {
                [XmlAttribute(AttributeName = "href")]
                public string Href { get; set; }
                [XmlElement(ElementName = "text")]
                public string Text { get; set; }
                [XmlElement(ElementName = "type")]
                public string Type { get; set; }
            }

            /// <summary>
            /// Class CopyrightType: the holder as an author attribute, with year and license elements.
            /// </summary>
            public class CopyrightType {
                [XmlAttribute(AttributeName = "author")]
                public string Author { get; set; }
                [XmlElement(ElementName = "year")]
                public string Year { get; set; }
                [XmlElement(ElementName = "license")]
                public string License { get; set; }
            }

            /// <summary>
            /// Class WaypointType.
            /// </summary>
            public class WaypointType {
                public WaypointType() { }

                public WaypointType(string name) {
                    this.Name = name;
                }
                public WaypointType(string name, double dLatitude, double dLongitude, float dElevation) : this(name) {
                    this.dLatitude = dLatitude;
                    this.dLongitude = dLongitude;
                    this.dElevation = dElevation;
                }
                /// <summary>
                /// Gets or sets the d latitude.
                /// </summary>
                /// <value>The d latitude.</value>
                [XmlAttribute(AttributeName = "lat")]
                public double dLatitude { get; set; }
                /// <summary>
                /// Gets or sets the d longitude.
                /// </summary>
                /// <value>The d longitude.</value>
                [XmlAttribute(AttributeName = "lon")]
                public double dLongitude { get; set; }
                /// <summary>
                /// Gets or sets the d elevation.
                /// </summary>
                /// <value>The d elevation.</value>
                [XmlElement(ElementName = "ele")]
                public float? dElevation { get; set; }
                public bool ShouldSerializedElevation() { return dElevation.HasValue; }
                /// <summary>
                /// Gets or sets the time; the time element is left out when it is not set.
                /// </summary>
                /// <value>The time.</value>
                [XmlElement(ElementName = "time")]
                public DateTime? time { get; set; }
                public bool ShouldSerializetime() { return time.HasValue; }
                /// <summary>
                /// Gets or sets the name.
                /// </summary>
                /// <value>The name.</value>
                [XmlElement(ElementName = "name")]
                public string Name { get; set; }
            }

            /// <summary>
            /// Class TrkType.
            /// </summary>
            public class TrackType {
                [XmlElement(ElementName = "name")]
                public string Name { get; set; }
                [XmlElement(ElementName = "number")]
                public int? Number { get; set; }
                public bool ShouldSerializeNumber() { return Number.HasValue; }
                [XmlElement(ElementName = "trkseg")]
                public List<Segment> segment { get; set; }
                
                public TrackType() {
                    segment = new List<Segment>();                }

                public TrackType(string name):this(){
                    this.Name = name;
                }

                /// <summary>
                /// Appending an empty segment starts a new trkseg, and all later points go into it.
                /// </summary>
                public void CreateSegment() { segment.Add( new Segment());  }
                void NewPoint(DateTime dt, double dLatitude, double dLongitude, decimal mElevation, Byte? sat, decimal? hdop, decimal? vdop) {
                    if (segment.Count == 0)
                        segment.Add(new Segment());
                    // Points always go to the last segment. A segment is created first when there
                    // is none, so AddPoint works without a prior CreateSegment.
                    segment[segment.Count - 1].point.Add(new GpxRoot.Point(dt, dLatitude, dLongitude, mElevation, sat, hdop,vdop));
                }

                public void AddPoint(DateTime dt, double dLatitude, double dLongitude, decimal mElevation) {
                    // Passes null for sat, hdop and vdop, so the resulting trkpt has no such
                    // elements.
                    NewPoint(dt, dLatitude, dLongitude, mElevation, null, null, null);
                }

                public void AddPoint(DateTime dt, double dLatitude, double dLongitude, decimal mElevation, byte bSatUsed, decimal hdop, decimal vdop) {
                    // The byte and decimals are converted to their nullable forms here, so these
                    // points always emit sat, hdop and vdop, even when they are zero.
                    NewPoint(dt, dLatitude, dLongitude, mElevation, bSatUsed, hdop, vdop);
                }

                [XmlRoot(ElementName = "trkseg")]
                public class Segment {
                    public Segment() {
                        // The list is created here so NewPoint can add to it directly.
                        point = new List<Point>();
                    }
                    [XmlElement(ElementName = "trkpt")]
                    public List<Point> point { get; set; }
                }
            }
        }
        #endregion

        public class track {
            gpx Gpx;
            public track(gpx Gpx) { this.Gpx = Gpx; }
            /// <summary>
            /// trk stays null until New has been called, so this and both AddPoint overloads need
            /// New first or they throw NullReferenceException.
            /// </summary>
            public void CreateSegment() { Gpx.gpxSchema.trk.segment.Add(new GpxRoot.TrackType.Segment() ); }
            public void New(string name) {
                // Calling New again replaces the whole track, and any segments and points added
                // before are dropped.
                Gpx.gpxSchema.trk = new GpxRoot.TrackType(name);
            }
            public void AddPoint(DateTime dt, string name, double dLatitude, double dLongitude, decimal mElevation) {
                Gpx.gpxSchema.trk.AddPoint(dt, dLatitude, dLongitude, mElevation);
            }
            public void AddPoint(DateTime dt, string empty, double dLatitude, double dLongitude, decimal mElevation, byte bSatUsed, decimal hdop, decimal vdop) {
                Gpx.gpxSchema.trk.AddPoint(dt, dLatitude, dLongitude, mElevation, bSatUsed, hdop, vdop);
            }
        }
        public class metadata {
            gpx Gpx;
            public metadata(gpx Gpx) { this.Gpx = Gpx; }
            /// <summary>
            /// These setters write straight into the current root's metadata, so values set before
            /// a Deserialize call are replaced by those read from the text.
            /// </summary>
            public void Author(string s) { Gpx.gpxSchema.Metadata.Author = new GpxRoot.PersonType { Name = s }; }
            public void Description(string s) { Gpx.gpxSchema.Metadata.Desc = s; }
            public void Name(string s) { Gpx.gpxSchema.Metadata.Name = s; }
            public void Time(DateTime dt) { Gpx.gpxSchema.Metadata.Time = dt; }
        }
    }

    #endregion
    class kml {
        public kml() { }
    }
}
