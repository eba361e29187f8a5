using System;
using System.IO;
using System.Linq;
using SkiaSharp;
using Xamarin.Forms;
using XUtility;
using XUtility.Audio.Box;
using XUtility.Audio.Draw;
using XUtility.Audio.Frame;
using XUtility.Audio.Struct;

// The platform stand-in first: views and parameter models need Device.PlatformServices.
FormsPlatform.DesktopPlatform.Init();

var hpf = new SHLpf(80) { Title = "HP" }.InitColor(SKColors.DeepSkyBlue);
var lpf = new SHLpf(12000) { Title = "LP" }.InitColor(SKColors.Orange);
var band1 = new SEQ(250) { Title = "1" };
var band2 = new SEQ(3000) { Title = "2" };
band1.Gain.Value = -4;
band2.Gain.Value = 3;
var view = new DrawMouse() { DataXover = new[] { hpf, lpf }, DataEQs = new[] { band1, band2 } };
view.EQChange += (s, e) => Console.WriteLine($"EQChange: Frequency={((SEQ)s).Frequency.Value:F0} Hz Gain={((SEQ)s).Gain.Value:F1} dB");
view.Layout(new Rectangle(0, 0, 800, 400));

// A drag as a platform delivers it: the press to the view's TouchEffect, the page turns PreviewLocation into
// the view's origin (0, 0 here), and the move goes to the pressed view in page coordinates.
var press = new Point(band2.Rect.MidX, band2.Rect.MidY);
view.Effects.OfType<TouchEffect>().Single().OnTouchAction(view, new TouchActionEventArgs(1, TouchActionType.Pressed, press, true));
PreviewView.PreviewLocation = new Point(press.X - PreviewView.PreviewLocation.X, press.Y - PreviewView.PreviewLocation.Y);
PreviewView.PreviewKCanvasView.Move(view, new TouchActionEventArgs(1, TouchActionType.Moved, new Point(press.X + 60, press.Y - 50), true));

string png = args.Length > 0 ? args[0] : "eq.png";
using (var data = view.Snapshot.Encode(SKEncodedImageFormat.Png, 100))
    File.WriteAllBytes(png, data.ToArray());
Console.WriteLine("Picture: " + Path.GetFullPath(png));

CFrameVele.默认帧头 = EHead.RXAudioLine485;
var frame = new CFrameVele() { IP地址 = "192.168.1.10", 发送方向 = EDir.Set, 数据类型 = EDataType.Mode, 数据偏移 = 2, 数据内容 = new byte[] { 1, 2, 3 } };
byte[] bytes = frame.ToBytes();
Console.WriteLine("Frame: " + CUtily.ToHexString(bytes));
if (CFrameVele.TryToFrame(bytes, out CFrameVele back))
    Console.WriteLine("Read back: " + back);
