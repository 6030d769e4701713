/*
 * Copies a UIInput's text and label text into inspector-visible fields every frame so they can be
 * watched in the editor.
 */
using UnityEngine;

public class IuputTester : MonoBehaviour 
{
	[SerializeField]
	private string inputString;
	[SerializeField]
	private string inputComposition;
	
	private UIInput _input;
	
	private void Awake()
	{
		_input = GetComponent<UIInput>();
	}
	
	private void Update()
	{
		inputString = _input.text;
		inputComposition = _input.label.text;
		
		// While the input is selected, the label text is used with trailing '|' removed ("abc|"
		// becomes "abc"); otherwise the input's own text is used.
		inputString = _input.selected ? _input.label.text.TrimEnd('|') : _input.text;
	}
}
