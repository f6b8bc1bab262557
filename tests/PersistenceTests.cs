/*
 * Checks the adornments' persistence behaviour against the dictionary store, driven by a table of
 * cases keyed by adornment name. Theories take each name from Names, build a configured and a
 * fresh instance from its case, and compare what Save writes, what Load keeps or resets, what the
 * nested property state stream records and what the type converter recreates. The facts each check
 * one behaviour: nested collection changes, gradient colours taken from the host, an image border
 * colour set through its property, and property descriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.IO;
using System.Linq;

using ChartFX.WinForms.Adornments;
using ChartFX.WinForms.Adornments.Internal;
using SysaVo.WinForms.Internal;
using Xunit;

namespace Adornments.Tests
{
	public class PersistenceTests
	{
		/// <summary>
		/// Each adornment with values set, a fresh one, the value its Load keeps or resets, that
		/// value's default, and the style under which Load keeps what the input lacks.
		/// </summary>
		private sealed class Case
		{
			public Func<object> Configured;
			public Func<object> Fresh;
			public Func<object, object> Probe;
			public object Default;
			public PersistStyle Keep;
		}

		/// <summary>
		/// Its keys are the theory data, so a new entry runs through every theory that uses Names.
		/// </summary>
		private static readonly Dictionary<string, Case> Cases = new Dictionary<string, Case>
		{
			{ "SimpleBorder", new Case { Configured = () => new SimpleBorder(SimpleBorderType.Etched, Color.Red), Fresh = () => new SimpleBorder(), Probe = a => ((SimpleBorder)a).Type, Default = SimpleBorderType.Color, Keep = PersistStyle.Compact } },
			{ "SolidBackground", new Case { Configured = () => new SolidBackground(Color.Red), Fresh = () => new SolidBackground(), Probe = a => ((SolidBackground)a).Color, Default = Color.Empty, Keep = PersistStyle.External } },
			{ "GradientBackground", new Case { Configured = () => new GradientBackground(GradientType.Radial) { Angle = 30 }, Fresh = () => new GradientBackground(), Probe = a => ((GradientBackground)a).Angle, Default = 45f, Keep = PersistStyle.Old64 } },
			{ "ImageBackground", new Case { Configured = () => new ImageBackground(new Bitmap(4, 4)) { Mode = ImageMode.Tile }, Fresh = () => new ImageBackground(), Probe = a => ((ImageBackground)a).Mode, Default = ImageMode.Stretch, Keep = PersistStyle.Global } },
			{ "ImageBorder", new Case { Configured = () => new ImageBorder(ImageBorderType.Frame, Color.Red), Fresh = () => new ImageBorder(), Probe = a => ((ImageBorder)a).Color, Default = Color.Empty, Keep = PersistStyle.User } },
			{ "VectorBorder", new Case { Configured = () => new VectorBorder(VectorBorderType.Default) { Color = Color.Red }, Fresh = () => new VectorBorder(), Probe = a => ((VectorBorder)a).Color, Default = Color.Empty, Keep = PersistStyle.User } },
		};

		public static IEnumerable<object[]> Names()
		{
			// Wraps each key in a one-element array, one row per test case as MemberData expects.
			return Cases.Keys.Select(name => new object[] { name });
		}

		/// <summary>
		/// Saving two adornments lets their states be compared through the Values dictionaries.
		/// </summary>
		private static PersistStore Save(object adornment)
		{
			PersistStore store = new PersistStore();
			((IPersistable)adornment).Save(store);
			return store;
		}

		[Theory]
		[MemberData(nameof(Names))]
		public void SaveThenLoad_GivesBackEverySetValue(string name)
		{
			PersistStore saved = Save(Cases[name].Configured());
			object fresh = Cases[name].Fresh();
			((IPersistable)fresh).Load(saved);

			// Without this, two empty stores would compare equal and the round trip would prove
			// nothing.
			Assert.NotEmpty(saved.Values);
			Assert.Equal(saved.Values, Save(fresh).Values);
		}

		[Theory]
		[MemberData(nameof(Names))]
		public void Load_ResetsWhatTheInputLacksUnlessTheStyleKeepsIt(string name)
		{
			Case c = Cases[name];
			object adornment = c.Configured();
			// Captured before any Load, so it holds the configured value, e.g. Etched for
			// SimpleBorder or 30 for the gradient angle.
			object value = c.Probe(adornment);

			((IPersistable)adornment).Load(new PersistStore { Style = c.Keep });
			// The store is empty, so under the Keep style nothing is read and the configured value
			// must survive.
			Assert.Equal(value, c.Probe(adornment));
			((IPersistable)adornment).Load(new PersistStore());
			// A new store has the default style, under which the missing value resets, e.g. the
			// gradient angle back to 45f.
			Assert.Equal(c.Default, c.Probe(adornment));
		}

		/// <summary>
		/// Writes the adornment's nested property state into the stream and returns whether any
		/// value counts as set, with dirty reporting whether any changed.
		/// </summary>
		private static bool Resolve(object adornment, MemoryStream stream, out bool dirty)
		{
			bool set;
			((IPropertyManagerContainer)adornment).ResolveNestedProperties(new BinaryWriter(stream), 0, 0, false, out set, out dirty);
			return set;
		}

		[Theory]
		[MemberData(nameof(Names))]
		public void PropertyState_RoundTripsWhichValuesAreSetAndTracksDirt(string name)
		{
			object adornment = Cases[name].Configured();
			MemoryStream stream = new MemoryStream();
			bool dirty;
			Assert.True(Resolve(adornment, stream, out dirty));
			// A freshly configured adornment has set values that are also dirty.
			Assert.True(dirty);

			object fresh = Cases[name].Fresh();
			// Rewinds so the fresh instance reads the bytes just written.
			stream.Position = 0;
			((IPropertyManagerContainer)fresh).RestorePropertyManagers(new BinaryReader(stream), 0, 0, false);
			// Compares keys only: which values are set carries over through the stream, not the
			// values themselves.
			Assert.Equal(Save(adornment).Values.Keys, Save(fresh).Values.Keys);

			((IPropertyManagerContainer)adornment).ResetDirty();
			Assert.True(Resolve(adornment, new MemoryStream(), out dirty));
			// After ResetDirty the values stay set but no longer report dirty.
			Assert.False(dirty);
			((IPropertyManagerContainer)adornment).MakeSetDirty();
			Resolve(adornment, new MemoryStream(), out dirty);
			// MakeSetDirty marks the still-set values dirty again.
			Assert.True(dirty);
		}

		[Fact]
		public void PropertyState_NestedChangesMarkTheirSlotAndStateMustMatchItsPlace()
		{
			GradientBackground background = new GradientBackground();
			background.Colors.Add(Color.Red);
			// Adding a colour alone does not make Save write Colors; only after Resolve does it
			// appear.
			Assert.False(Save(background).Values.ContainsKey("Colors"));
			MemoryStream stream = new MemoryStream();
			bool dirty;
			Resolve(background, stream, out dirty);
			Assert.True(Save(background).Values.ContainsKey("Colors"));

			stream.Position = 0;
			// The state was written with 0 as the first position argument, so restoring it with 1
			// must throw InvalidDataException.
			Assert.Throws<InvalidDataException>(() => ((IPropertyManagerContainer)new GradientBackground()).RestorePropertyManagers(new BinaryReader(stream), 1, 0, false));
		}

		[Fact]
		public void Load_OfAGradientWithUnsetColoursLeavesItDrawingInTheHostsColours()
		{
			GradientBackground loaded = new GradientBackground();
			((IPersistable)loaded).Load(Save(new GradientBackground()));
			((IAdornment)loaded).Host = new TestHost { Background = Color.Red, AlternateBackground = Color.Red };
			Bitmap bitmap = Canvas.Paint(40, 30, gx => loaded.Draw(gx, new Rectangle(0, 0, 40, 30), Color.White));

			Assert.Equal(Color.Red.ToArgb(), bitmap.Argb(20, 15));
		}

		[Fact]
		public void Save_KeepsAnImageBorderColourSetThroughItsProperty()
		{
			ImageBorder border = new ImageBorder(ImageBorderType.Glass);
			// Set through the property after construction rather than by the constructor; the
			// loaded copy must still get Pink.
			border.Color = Color.Pink;
			ImageBorder loaded = new ImageBorder();
			((IPersistable)loaded).Load(Save(border));

			Assert.Equal(Color.Pink, loaded.Color);
		}

		[Fact]
		public void XmlDocDescription_ReadsTheDocFileElseGivesTheKey()
		{
			PropertyDescriptorCollection image = TypeDescriptor.GetProperties(typeof(ImageBackground));
			// Mode's description is compared after trimming surrounding whitespace, while Type on
			// SimpleBorder is expected to fall back to the key "SimpleBorder.Type".
			Assert.Equal("Controls how the image background will be drawn.", image["Mode"].Description.Trim());
			Assert.Equal("SimpleBorder.Type", TypeDescriptor.GetProperties(typeof(SimpleBorder))["Type"].Description);
		}

		[Theory]
		[MemberData(nameof(Names))]
		public void TypeConverter_RecreatesTheAdornment(string name)
		{
			object adornment = Cases[name].Configured();
			TypeConverter converter = TypeDescriptor.GetConverter(adornment);
			// The converter turns the adornment into an InstanceDescriptor whose Invoke builds a
			// new instance from the recorded member and arguments.
			InstanceDescriptor descriptor = (InstanceDescriptor)converter.ConvertTo(adornment, typeof(InstanceDescriptor));
			object copy = descriptor.Invoke();

			Assert.IsType(adornment.GetType(), copy);
			Assert.True(converter.GetPropertiesSupported());
			// Etched and Frame are the types the configured cases pass, so the copy must have
			// carried the constructor argument over.
			if (adornment is SimpleBorder)
				Assert.Equal(SimpleBorderType.Etched, ((SimpleBorder)copy).Type);
			if (adornment is ImageBorder)
				Assert.Equal(ImageBorderType.Frame, ((ImageBorder)copy).Type);
		}
	}
}
