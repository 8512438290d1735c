using System;
using GPS_tracking;

// A caller's part: build a document, write it, read it back and write it again.
DateTime start = new DateTime(2026, 12, 13, 8, 0, 0, DateTimeKind.Utc);
gpx doc = new gpx();
doc.Metadata.Name("Morning walk");
doc.Metadata.Description("Around the lake");
doc.Metadata.Author("Example");
doc.Metadata.Time(start);

doc.AddWaypoint(start, 47.3769, 8.5417, 408f);

doc.Track.New("Lake loop");
doc.Track.AddPoint(start.AddMinutes(1), "", 47.3770, 8.5420, 409.5m);
doc.Track.CreateSegment();
doc.Track.AddPoint(start.AddMinutes(5), "", 47.3781, 8.5433, 411.0m, 7, 1.2m, 1.8m);

string text = doc.Serialize();
Console.WriteLine(text);

gpx copy = new gpx();
copy.Deserialize(text);
Console.WriteLine(copy.Serialize() == text ? "Read back: writes the same text." : "Read back: writes different text.");
