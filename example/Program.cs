using System;
using UnityEngine;
using UnityEngine.UI;

// The host's part: loads the scene, then runs the commands of README.md, one a line.
GameObject root = Scene.Build();
Engine.Frame(0.1f);
Print(root, "");
string line;
while((line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
	GameObject target = words.Length < 2 ? null : GameObject.Find(words[0]);
	try
	{
		if(words.Length < 2)
			continue;
		else if(words[0] == "key")
			Engine.Press(Enum.Parse<KeyCode>(words[1]));
		else if(words[0] == "wait")
			for(int frame = 0; frame < Math.Round(double.Parse(words[1]) * 10); frame++)
				Engine.Frame(0.1f);
		else if(target == null)
			Console.WriteLine("No active object " + words[0]);
		else
			target.SendMessage(words[1], words.Length > 2 ? words[2] : null);
	}
	catch(Exception e)
	{
		Console.WriteLine((e.InnerException ?? e).Message);
	}
	Engine.Frame(0.1f);
	Print(root, "");
}

// The active objects, indented, each Text's text beside it.
static void Print(GameObject go, string indent)
{
	Text text = go.GetComponent<Text>();
	Console.WriteLine(indent + go.name + (text == null ? "" : ": " + text.text));
	foreach(Transform child in go.transform)
		if(child.gameObject.activeSelf)
			Print(child.gameObject, indent + "  ");
}
