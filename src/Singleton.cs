using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class Singleton {
	private static Singleton singleton;

	public static Singleton Instance()
	{
		if(singleton == null)
		{
			singleton = new Singleton();
		}
		
		return singleton;
	}

	public void SortLayerParticles(GameObject objParticles, string layerName, int zOrder)
	{
		foreach(Transform t in objParticles.transform)
		{
			if(t.GetComponent<Renderer>())
			{
				Renderer[] rs = t.GetComponentsInChildren<Renderer>();
				if(rs != null)
				{
					foreach(Renderer r in rs)
					{
						r.sortingLayerName = layerName;
						r.sortingOrder = zOrder;
					}
				}
			}
		}
	}

	public int[] ConvertMatrixToArray(int[,] matrix)
	{
		int a = 0;
		int[] arr = new int[UserLevelMap.maxILevelMap * UserLevelMap.maxJLevelMap];
		for(int i = 0; i < UserLevelMap.maxILevelMap; i++)
		{
			for(int j = 0; j < UserLevelMap.maxJLevelMap; j++)
			{
				arr[a++] = matrix[i, j];
			}
		}
		return arr;
	}

	public int[] ConverStringToIntArray(string arrString)
	{
		string[] splitString = arrString.Split (',');
		int[] intArray = new int[splitString.Length];
		
		int result;
		
		for(int i = 0; i < intArray.Length; i++)
		{
			if(int.TryParse(splitString[i], out result) == true) {
				intArray[i] = result;
			}
		}
		
		return intArray;
	}

	//Tham so arr là array matrix chuyển 2 chiều 
	//con m và n là kích thước matrix
	public int[,] ConvertMatrix(int[] arr, int m, int n) { 

		int[,] output = new int[m,n];

		for(int i=0; i< arr.Length; i++) { //duyệt từ phần tử đầu đến phần tử cuối của arr

			output[i / n, i % n] = arr[i]; // ví dụ như là i = 15, n = 5, hàng (i / n) = 3, cột (i % n) chia lấy phần dư = 0
			/* Với trường hợp trên, output[3][0] = arr[15]; */
		}

		return output; //Trả về chính là mảng 2 chiều (không biết có sai từ ngữ gì k) 

    } 
	
	public string ConverIntMatrixToString(int[,] arr)
	{
		string jsonArr = string.Join(",", new List<int>(ConvertMatrixToArray(arr)).ConvertAll(i => i.ToString()).ToArray());
		return jsonArr;
	}

	public void WriteMatrixToFile(int[,] matrix, string filePath)
	{
		using (System.IO.TextWriter tw = new System.IO.StreamWriter(filePath)) //streamWrite, File.CreatText(filePath)
		{
			for(int i = 0; i < UserLevelMap.maxILevelMap; i++)
			{
				tw.Write("{");
				for(int j = 0; j < UserLevelMap.maxJLevelMap; j++)
				{
					if(j < UserLevelMap.maxJLevelMap - 1)
					{
						tw.Write(matrix[i, j] + ",");
					}
					else if(j == UserLevelMap.maxJLevelMap - 1)
					{
						tw.Write(matrix[i, j]);
					}
				}
				tw.Write("},");
				tw.WriteLine();
			}
		}
	}

	public void WriteMatrixToFile2(int[,] matrix, string filePath)
	{
		using (StreamWriter outputFile = File.CreateText (filePath))
		{
			for(int i = 0; i < UserLevelMap.maxILevelMap; i++)
			{
				outputFile.Write("{");
				for(int j = 0; j < UserLevelMap.maxJLevelMap; j++)
				{
					if(j < UserLevelMap.maxJLevelMap - 1)
					{
						outputFile.Write(matrix[i, j] + ",");
					}
					else if(j == UserLevelMap.maxJLevelMap - 1)
					{
						outputFile.Write(matrix[i, j]);
					}
				}
				outputFile.Write("},");
				outputFile.WriteLine();
			}
		}
	}

	public void CreatNewTXT(string filePath) {
		if (!File.Exists (filePath)) {
			using (File.CreateText (filePath)) {
			}
			Debug.Log ("creat file ok");
		}
		else 
			Debug.Log(filePath + " is exists");
	}

	public string ReadFileTXT(string filePath)
	{
		if (File.Exists (filePath))
		{
			string str = string.Empty;
			using (StreamReader reader = File.OpenText (filePath)) {
				str = reader.ReadLine();
			}
			return str;
		}
		
		return null; // no file found :(
	}
}
