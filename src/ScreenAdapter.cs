// 窗口屏幕适配 - 处理最小化、最大化/还原和关闭
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class ScreenAdapter : MonoBehaviour
{
	/// <summary>
	/// Tracks only this component's own toggles, so it falls out of step if the window is resized
	/// some other way.
	/// </summary>
	private bool _hasMaxWindow;

	[DllImport("user32.dll")]
	private static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

	[DllImport("user32.dll")]
	private static extern IntPtr GetForegroundWindow();
	
	/// <summary>
	/// Walks the top-level windows and returns the first whose process id matches this process, or
	/// IntPtr.Zero if none matches or the walk reports an error.
	/// </summary>
	static public IntPtr GetProcessWnd()
	{
		var ptrWnd = IntPtr.Zero;
		var pid = (uint)System.Diagnostics.Process.GetCurrentProcess().Id;// 当前进程 ID *

		// EnumWindows returns true only if the callback never stopped it, which means no window
		// matched.
		if (EnumWindows((hwnd, lParam) =>
		{
			uint pid1=0;

			if (GetParent(hwnd) == IntPtr.Zero)
			{
				GetWindowThreadProcessId(hwnd, ref pid1);

				if (pid1 == lParam)    //判断是否是目标进程
				{
					ptrWnd = hwnd;
					// Clearing the last error lets the caller tell an early stop, which is false
					// with error 0, from a real failure.
					SetLastError(0);    // 设置无错误
					return false;   // 返回  False 以终止枚举窗口*
				}
			}
			return true;
		}, pid) || Marshal.GetLastWin32Error() != 0)
		{
			return IntPtr.Zero;
		}

		return ptrWnd;
	}

	public void OnClickMinimize()
	{
		// Acts on whatever window is in the foreground at click time, which need not be the one
		// GetProcessWnd finds.
		ShowWindow(GetForegroundWindow(), (int)ScreenModel.SW_SHOWMINIMIZED);
	}

	/// <summary>
	/// Alternates between the two: the first click maximises and the second restores.
	/// </summary>
	public void OnClickAdjustsize()
	{
		if (!_hasMaxWindow)
		{
			OnClickMaximize();
			_hasMaxWindow = true;
		}
		else
		{
			OnClickRestore();
			_hasMaxWindow = false;
		}
	}

	public void OnClickClose()
	{
		Application.Quit();
	}

	private void OnClickMaximize()
	{
		ShowWindow(GetForegroundWindow(), (int)ScreenModel.SW_SHOWMAXIMIZED);
	}

	private void OnClickRestore()
	{
		ShowWindow(GetForegroundWindow(), (int)ScreenModel.SW_SHOWRESTORE);
	}

	public delegate bool WNDENUMPROC(System.IntPtr hwnd, uint lParam);    // 定义 EnumWindows 函数所需的委托类型*

	/// <summary>枚举窗口函数 </summary>
	/// <param name="lpEnumFunc">用户定义的回调函数*</param>
	/// <param name="lParam">传递给回调函数的应用程序定义值 *</param>
	/// <returns>!=0 成功 ，==0 失败 </returns>
	[DllImport("user32.dll", SetLastError=true)]
	public static extern bool EnumWindows(WNDENUMPROC lpEnumFunc, uint lParam);

	/// <summary>指定窗口的父窗口句柄 </summary>
	/// <param name="hWnd">需要取得父句柄的窗口函数*</param>
	/// <returns>!=0 成功 ，==0 失败 </returns>
	[DllImport("user32.dll", SetLastError = true)]
	public static extern System.IntPtr GetParent(System.IntPtr hWnd);

	/// <summary>指定窗口所属的进程 ID</summary>
	/// <param name="hWnd">想取得的 PID 的窗口句柄**</param>
	/// <param name="lpdwProcessId">用于接收 这个 PID 的一个变量的地址。***</param>
	/// <returns></returns>
	[DllImport("user32.dll")]
	public static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref uint lpdwProcessId);

	/// <summary>设置当前线程的最后错误代码（错误值）</summary>
	/// <param name="dwErrCode">错误值*</param>
	[DllImport("kernel32.dll")]
	public static extern void SetLastError(uint dwErrCode);
}
