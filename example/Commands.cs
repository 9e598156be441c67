/*
 * Turns each typed line into an action on the running game, then advances the engine by frames.
 * Execute splits the line and handles quit and wait itself. It hands every other command to Do,
 * whose helpers find objects by name, deliver messages through SendMessage, or read and write
 * script fields by reflection. Every command but quit is followed by at least one frame through
 * Run, which also repeats OnCollisionStay for each object kept in the shared contacts list between
 * hit and leave. Errors are caught in Execute and printed either as their own "no ..." message or
 * as the usage text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: one typed command a line, each followed by at least one frame.
/// </summary>
public static class Commands {

	const string Usage = "commands: wait S | send OBJECT METHOD [ARG] | set OBJECT Script.field VALUE | key KEY | touch X Y DX DY [X2 Y2 DX2 DY2] | enter OBJECT | hit OBJECT | leave OBJECT | move OBJECT X Y Z | show | inspect OBJECT | prefs | quit";
	/// <summary>
	/// Objects the car has hit and not yet left. Each hit adds one entry and each leave removes
	/// one, so hitting the same object twice needs two leaves before its OnCollisionStay stops.
	/// </summary>
	static readonly List<GameObject> contacts = new List<GameObject>();

	/// <summary>
	/// Runs one command; false once the game has quit.
	/// </summary>
	public static bool Execute(string line) {
		// Runs of spaces are dropped, so "wait   1" gives two words, and a blank line gives none
		// and runs no frame at all.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return true;
		}
		if (words[0] == "quit") {
			return false;
		}
		// A missing word throws IndexOutOfRangeException and a bad number throws FormatException;
		// neither message starts with "no ", so the usage is printed. Only the lookup helpers'
		// messages are shown as they are.
		try {
			if (words[0] == "wait") {
				// wait runs its own frames instead of the single frame below; "wait 0.5" gives 0.5
				// / 0.02 = 25 frames.
				Run(Number(words[1]));
				return !Engine.QuitRequested;
			}
			Do(words);
		} catch (Exception e) {
			Console.WriteLine(e.Message.StartsWith("no ") ? e.Message : Usage);
		}
		// Runs after every other command, and also after a failed one, so what the command set off
		// gets a frame to act on.
		Run(Engine.FrameSeconds);
		return !Engine.QuitRequested;
	}

	static void Do(string[] words) {
		switch (words[0]) {
		case "send":
			// The rest of the line is joined back with single spaces, so an argument may hold
			// spaces, though runs of spaces collapse to one.
			Send(Active(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
			break;
		case "set":
			Set(words[1], words[2], string.Join(" ", words.Skip(3)));
			break;
		case "key":
			// The key command thus advances two frames in all: this one and the one Execute runs
			// after every command.
			Input.Press(Enum.Parse<KeyCode>(words[1]));
			Run(Engine.FrameSeconds);
			break;
		case "touch":
			// Every word after "touch" must be a number, and each four make one touch; numbers
			// past a multiple of four are ignored, so six numbers give one touch.
			float[] v = words.Skip(1).Select(Number).ToArray();
			Touch[] touches = new Touch[v.Length / 4];
			for (int i = 0; i < touches.Length; i++) {
				touches[i] = new Touch { phase = TouchPhase.Moved, position = new Vector2(v[4 * i], v[4 * i + 1]), deltaPosition = new Vector2(v[4 * i + 2], v[4 * i + 3]) };
			}
			Input.SetTouches(touches);
			break;
		case "enter":
			// No contact is recorded here, so enter is followed by no OnCollisionStay.
			Touching(words[1], "OnTriggerEnter", Car().GetComponent<Collider>());
			break;
		case "hit":
			contacts.Add(Touching(words[1], "OnCollisionEnter", new Collision(Car())));
			break;
		case "leave":
			// leave sends OnCollisionExit even when the object was never hit, and Remove then does
			// nothing.
			contacts.Remove(Touching(words[1], "OnCollisionExit", new Collision(Car())));
			break;
		case "move":
			Active(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
			break;
		case "show":
			foreach (GameObject root in Engine.Roots()) {
				Show(root, 0);
			}
			break;
		case "inspect":
			Inspect(Any(words[1]));
			break;
		case "prefs":
			foreach (string pref in PlayerPrefs.Lines()) {
				Console.WriteLine(pref);
			}
			break;
		default:
			// The message is the word itself, and a single word holds no space, so it can never
			// start with "no " and Execute prints the usage.
			throw new ArgumentException(words[0]);
		}
	}

	/// <summary>
	/// Frames for that many seconds, and one more after a scene load, so that the new scene has
	/// started before the next command; the car keeps touching what it hit until it leaves.
	/// </summary>
	static void Run(float seconds) {
		// At least one frame even for 0 seconds; "wait 0.01" rounds 0.5 frames to 0, which is
		// raised to 1.
		int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameSeconds));
		for (int i = 0; i < frames && !Engine.QuitRequested; i++) {
			// The level name before the frame is compared after it; if the last frame loaded a
			// scene, one more frame is added, and this repeats for each further load.
			string level = Application.loadedLevelName;
			// Destroyed or inactive contacts are dropped first; !o is true for a destroyed object
			// through the implicit bool.
			contacts.RemoveAll(o => !o || !o.activeInHierarchy);
			// Each remaining contact gets OnCollisionStay once per frame, before the frame runs,
			// with a new Collision built from the current car.
			foreach (GameObject o in contacts) {
				o.SendMessage("OnCollisionStay", new Collision(Car()), SendMessageOptions.DontRequireReceiver);
			}
			Engine.Frame();
			if (i == frames - 1 && level != Application.loadedLevelName) {
				frames++;
			}
		}
	}

	static float Number(string text) {
		// Invariant culture, so "1.5" parses whatever the machine's locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject Active(string name) {
		// Finds only live, active objects; Any below also finds inactive ones.
		GameObject o = GameObject.Find(name);
		if (!o) {
			throw new ArgumentException("no active object " + name);
		}
		return o;
	}

	static GameObject Any(string name) {
		GameObject o = Engine.FindAny(name);
		if (!o) {
			throw new ArgumentException("no object " + name);
		}
		return o;
	}

	static GameObject Car() {
		// The first active Player-tagged object in the engine's object order; the level and garage
		// scenes tag all three cars.
		GameObject car = GameObject.FindGameObjectWithTag("Player");
		if (!car) {
			throw new ArgumentException("no car");
		}
		return car;
	}

	static GameObject Touching(string name, string message, object what) {
		GameObject o = Active(name);
		o.SendMessage(message, what, SendMessageOptions.DontRequireReceiver);
		return o;
	}

	/// <summary>
	/// What a button's On Click does: nothing while its Button is not interactable.
	/// </summary>
	static void Send(GameObject target, string method, string arg) {
		Button button = target.GetComponent<Button>();
		if (button && !button.interactable) {
			Console.WriteLine(target.name + " is not interactable");
			return;
		}
		// Finds the first one-parameter method of that name among the object's scripts, public or
		// not, only to learn which type to convert the argument to.
		ParameterInfo parameter = target.GetComponents<MonoBehaviour>()
			.SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(m => m.Name == method && m.GetParameters().Length == 1).Select(m => m.GetParameters()[0]).FirstOrDefault();
		// With no argument, or no one-parameter method, null is sent; the default RequireReceiver
		// option makes a message that no script takes log an error.
		target.SendMessage(method, arg == null || parameter == null ? null : Value(arg, parameter.ParameterType));
	}

	/// <summary>
	/// What the inspector does.
	/// </summary>
	static void Set(string name, string scriptField, string value) {
		string[] parts = scriptField.Split('.');
		// parts[0] must equal a component's simple type name. First throws when none matches, and
		// a missing field gives a null FieldInfo; both end in the usage text.
		Component component = Any(name).GetComponents<Component>().First(c => c.GetType().Name == parts[0]);
		// Type.GetField does not find private fields declared in a base class.
		FieldInfo field = component.GetType().GetField(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		field.SetValue(component, Value(value, field.FieldType));
		// Echoes the value read back from the field, so a failed conversion never reaches this
		// line.
		Console.WriteLine(name + " " + scriptField + " = " + Format(field.GetValue(component)));
	}

	static object Value(string text, Type type) {
		// Object and Transform arguments are found by name, inactive ones included.
		if (type == typeof(GameObject)) {
			return Any(text);
		}
		if (type == typeof(Transform)) {
			return Any(text).transform;
		}
		if (type == typeof(string)) {
			// A word is never empty, so two double quotes stand for the empty string.
			return text == "\"\"" ? string.Empty : text;
		}
		if (type.IsEnum) {
			return Enum.Parse(type, text);
		}
		// Everything else goes through Convert.ChangeType, for example "true" for a bool or "3"
		// for an int.
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static void Show(GameObject o, int depth) {
		// An inactive object is skipped with its whole subtree.
		if (!o.activeInHierarchy) {
			return;
		}
		Text text = o.GetComponent<Text>();
		Console.WriteLine(new string(' ', 2 * depth) + o.name + (text ? " \"" + text.text + "\"" : string.Empty));
		foreach (Transform child in o.transform) {
			Show(child.gameObject, depth + 1);
		}
	}

	static void Inspect(GameObject o) {
		Transform t = o.transform;
		Console.WriteLine(o.name + (o.activeInHierarchy ? string.Empty : " (inactive)") + " position " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale);
		foreach (Component component in o.GetComponents<Component>().Where(c => !(c is Transform))) {
			Console.WriteLine("  " + component.GetType().Name);
			// Walks from the concrete type up to, but not into, Component or MonoBehaviour;
			// DeclaredOnly lists each field once, under the class that declares it.
			for (Type type = component.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType) {
				// Names with '<' are the fields behind auto-properties and are left out.
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.Name.Contains('<'))) {
					Console.WriteLine("    " + field.Name + " = " + Format(field.GetValue(component)));
				}
			}
		}
	}

	static string Format(object value) {
		if (value is Array) {
			// Arrays are formatted element by element, nested arrays included.
			return "[" + string.Join(", ", ((Array)value).Cast<object>().Select(Format)) + "]";
		}
		// Floats show at most three decimals, so 1.23456 prints as "1.235" and 2f as "2".
		return value is float ? ((float)value).ToString("0.###", CultureInfo.InvariantCulture) : value == null ? "null" : value.ToString();
	}
}
