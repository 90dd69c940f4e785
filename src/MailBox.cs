/*
 * Window with no behaviour beyond what BaseWindow provides.
 */
using UnityEngine;
using Adic;

public class MailBox : BaseWindow 
{
	
	
}
