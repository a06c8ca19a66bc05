/*
 * Packs values into a growing byte list and reads them back from an array with a cursor that only
 * moves forward, for primitives, Unity structs, curves, meshes and several path lists. Each
 * Serialize overload appends the value's bytes through BitConverter, in the platform's byte order,
 * and composite overloads are built from the primitive ones. Each Deserialize method reads at
 * index and advances it by the bytes it consumed. Nothing in the stream records what was written,
 * so values must be read with the matching methods in exactly the order they were written. The
 * object-typed Serialize and Deserialize pick an overload from the runtime or requested type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class UnitySerializer
{
	/// <summary>
	/// Cached array form of byteStream; readers go through ByteArray, which rebuilds this cache
	/// whenever the list has grown.
	/// </summary>
	byte[] byteArray;
	/// <summary>
	/// Write buffer; every Serialize overload appends here, so the byte order is the call order.
	/// </summary>
	List<byte> byteStream = new List<byte>();
	/// <summary>
	/// Read cursor into ByteArray, starting at 0 and only ever advanced by the Deserialize methods;
	/// nothing rewinds it, so reading the data a second time needs a new instance.
	/// </summary>
	int index = 0;
	
	public byte[] ByteArray
	{
		get
		{
			// Comparing lengths is enough because the list only grows. For example, after one int
			// is written the cache holds 4 bytes; after a float is added the count is 8, no longer
			// matching, so the array is rebuilt.
			if(byteArray == null || byteStream.Count != byteArray.Length)
				byteArray = byteStream.ToArray();
			return byteArray;
		}
	}
	
	public UnitySerializer () {}
	
	/// <summary>
	/// Wraps existing bytes for reading; because the list is a copy, later Serialize calls append
	/// after these bytes instead of overwriting them.
	/// </summary>
	public UnitySerializer(byte[] ByteArray)
	{
		byteArray = ByteArray;
		byteStream = new List<byte>(ByteArray);
	}
	
	public void Serialize(double d)
	{
		byteStream.AddRange(BitConverter.GetBytes(d));
	}
	
	public double DeserializeDouble()
	{
		double d = 0;
		// Reads 8 bytes at the cursor; BitConverter throws if fewer than 8 remain.
		d = BitConverter.ToDouble(ByteArray,index);
		index += sizeof(double);
		return d;
	}
	
	public void Serialize(bool b)
	{
		// A bool takes one byte, matching the sizeof(bool) step in DeserializeBool.
		byteStream.AddRange(BitConverter.GetBytes(b));
	}
	
	public bool DeserializeBool()
	{
		bool b = false;
		b = BitConverter.ToBoolean(ByteArray,index);
		index += sizeof(bool);
		return b;
	}
	
	public void Serialize(Vector2 v)
	{
		// Two floats, x then y, 8 bytes in total.
		byteStream.AddRange(GetBytes(v));
	}
	
	public Vector2 DeserializeVector2()
	{
		Vector2 v = new Vector2();
		v.x = BitConverter.ToSingle(ByteArray,index);
		index += sizeof(float);
		v.y = BitConverter.ToSingle(ByteArray,index);
		index += sizeof(float);
		
		return v;
	}
	
	public void Serialize(Vector3 v)
	{
		byteStream.AddRange(GetBytes(v));
	}
	
	public Vector3 DeserializeVector3()
	{
		Vector3 v = new Vector3();
		v.x = BitConverter.ToSingle(ByteArray,index);
		index += sizeof(float);
		v.y = BitConverter.ToSingle(ByteArray,index);
		index += sizeof(float);
		v.z = BitConverter.ToSingle(ByteArray,index);
		index += sizeof(float);
		
		return v;
	}
	
	public void Serialize(Vector4 v)
	{
		byteStream.AddRange(GetBytes(v));
	}
	
	public Vector4 DeserializeVector4()
	{
		Vector4 v = new Vector4();
		v.x = BitConverter.ToSingle(ByteArray,index);
		index += sizeof(float);
		v.y = BitConverter.ToSingle(ByteArray,index);
		index += sizeof(float);
		v.z = BitConverter.ToSingle(ByteArray,index);
		index += sizeof(float);
		v.w = BitConverter.ToSingle(ByteArray,index);
		index += sizeof(float);
		return v;
	}
	
	public void Serialize(Type t)
	{
		// ToString gives the full type name without an assembly, which is what Type.GetType in
		// DeserializeType must resolve; GetType returns null when it cannot find it.
		string s = t.ToString();
		Serialize(s);
	}
	
	public Type DeserializeType()
	{
		string s = DeserializeString();
		return Type.GetType(s);
	}
	
	public void Serialize(string s)
	{
		// Layout is a 4-byte length followed by one byte per char, so a two-char string takes 4 +
		// 2 = 6 bytes.
		byteStream.AddRange(BitConverter.GetBytes(s.Length));
		foreach (char c in s)
		{
			byteStream.Add((byte)c);
		}
	}
	
	public string DeserializeString()
	{
		// The length prefix says how many single-byte chars follow; each byte becomes one char
		// again.
		int len = BitConverter.ToInt32(ByteArray,index);
		index += sizeof(int);
		
		string s = String.Empty;
		for (int i = 0; i < len; i++)
		{
			s = s + (char)ByteArray[index];
			index += sizeof(byte);
		}
		return s;
	}
	
	public void Serialize(byte[] b)
	{
		// Same layout as strings: a 4-byte count, then the raw bytes.
		byteStream.AddRange(BitConverter.GetBytes(b.Length));
		byteStream.AddRange(b);
	}
	
	public byte[] DeserializeByteArray()
	{
		int len = BitConverter.ToInt32(ByteArray,index);
		index += sizeof(int);
		
		// A length of 0 gives an empty array and leaves the cursor just past the prefix.
		byte[] b = new byte[len];
		
		for(int i = 0; i < len; i++)
		{
			b[i] = ByteArray[index];
			index += sizeof(byte);
		}
		return b;
	}
	
	public void Serialize(Quaternion q)
	{
		byteStream.AddRange(GetBytes(q));
	}
	
	public Quaternion DeserializeQuaternion()
	{
		Quaternion q = new Quaternion();
		q.x = BitConverter.ToSingle(ByteArray,index);
		index += sizeof(float);
		q.y = BitConverter.ToSingle(ByteArray,index);
		index += sizeof(float);
		q.z = BitConverter.ToSingle(ByteArray,index);
		index += sizeof(float);
		q.w = BitConverter.ToSingle(ByteArray,index);
		index += sizeof(float);
		return q;
	}
	
	public void Serialize(float f)
	{
		byteStream.AddRange(BitConverter.GetBytes(f));
	}
	
	public float DeserializeFloat()
	{
		float f = BitConverter.ToSingle(ByteArray,index);
		index += sizeof(float);
		return f;
	}
	
	public void Serialize(int i)
	{
		byteStream.AddRange(BitConverter.GetBytes(i));
	}
	
	public int DeserializeInt()
	{
		int i = BitConverter.ToInt32(ByteArray,index);
		index += sizeof(int);
		return i;
	}
	
	public void Serialize(AnimationCurve curve)
	{
		// Layout: key count, then per key time, value, inTangent and outTangent as floats and
		// tangentMode as an int (20 bytes), then both wrap modes as ints; two keys take 4 + 40 + 8
		// = 52 bytes.
		Serialize(curve.keys.Length);
		for(int i = 0; i < curve.keys.Length; i++)
		{
			Serialize(curve.keys[i].time);
			Serialize(curve.keys[i].value);
			Serialize(curve.keys[i].inTangent);
			Serialize(curve.keys[i].outTangent);
			Serialize(curve.keys[i].tangentMode);
		}
		
		Serialize((int)curve.preWrapMode);
		Serialize((int)curve.postWrapMode);
	}
	
	public AnimationCurve DeSerializeAnimationCurve()
	{
		AnimationCurve curve = new AnimationCurve();
		int nKeys = DeserializeInt();
		Keyframe keyframe;
		for(int i = 0; i < nKeys; i++)
		{
			// C# evaluates arguments left to right, so the four reads fill time, value, inTangent
			// and outTangent in the order they were written.
			keyframe = new Keyframe( DeserializeFloat(), DeserializeFloat(), DeserializeFloat(), DeserializeFloat());
			keyframe.tangentMode = DeserializeInt();
			curve.AddKey(keyframe);
		}
		
		// The wrap modes come after all keys, mirroring the write order.
		curve.preWrapMode = (WrapMode) DeserializeInt();
		curve.postWrapMode = (WrapMode) DeserializeInt();
		return curve;
	}
	
	public void Serialize(ParticleSystem.MinMaxCurve minMaxCurve)
	{
		// Only the multiplier and the max curve are written; reading passes them to the
		// MinMaxCurve constructor that takes a multiplier and a curve.
		Serialize(minMaxCurve.curveMultiplier);
		Serialize(minMaxCurve.curveMax);
	}
	
	public ParticleSystem.MinMaxCurve DeSerializeMinMaxCurve()
	{
		float multiplier = DeserializeFloat();
		AnimationCurve curveMax = DeSerializeAnimationCurve();
		
		return new ParticleSystem.MinMaxCurve( multiplier, curveMax );
	}
	
	public void Serialize(Color color)
	{
		// Four floats r, g, b, a, 16 bytes.
		Serialize(color.r);
		Serialize(color.g);
		Serialize(color.b);
		Serialize(color.a);
	}
	
	public Color DeSerializeColor()
	{
		// Arguments evaluate left to right, so the channels come back as r, g, b, a.
		return new Color(DeserializeFloat(),DeserializeFloat(),DeserializeFloat(),DeserializeFloat());
	}
	
	public void Serialize(List<CurvePoint> curve)
	{
		// The count comes first, then per point a Vector3 and a float, 16 bytes each.
		Serialize(curve.Count);
		for(int i = 0; i < curve.Count; i ++)
		{
			Serialize(curve[i].localPos);
			Serialize(curve[i].distanceFromStart);
		}
	}
	
	public List<CurvePoint> DeSerializeListOfCurvePoints()
	{
		List<CurvePoint> curve = new List<CurvePoint>();
		int nPoints = DeserializeInt();
		for(int i = 0; i < nPoints; i ++)
		{
			curve.Add(new CurvePoint(DeserializeVector3(),DeserializeFloat()));
		}
		return curve;
	}
	
	public void Serialize(List<PathPoint2D> path)
	{
		// Per point a Vector2 and a float, 12 bytes each after the count.
		Serialize(path.Count);
		for(int i = 0; i < path.Count; i ++)
		{
			Serialize(path[i].localPosition);
			Serialize(path[i].distanceFromStart);
		}
	}
	
	public List<PathPoint2D> DeSerializeListOfPathPoint2D()
	{
		List<PathPoint2D> path = new List<PathPoint2D>();
		int nPoints = DeserializeInt();
		for(int i = 0; i < nPoints; i ++)
		{
			path.Add(new PathPoint2D(DeserializeVector2(),DeserializeFloat()));
		}
		return path;
	}
	
	public void Serialize(List<ControlPoint> cp)
	{
		// Each point is read back as a Vector3 followed by a bool, so the written fields must keep
		// that order and those sizes.
		Serialize(cp.Count);
		for(int i = 0 ; i < cp.Count ; i++)
		{
			Serialize(cp[i].pos);
			Serialize(cp[i].curveToNext);
		}
	}
	
	public List<ControlPoint> DeSerializeListOfControlPoints()
	{
		List<ControlPoint> cp = new List<ControlPoint>();
		int nPoints = DeserializeInt();
		for(int i = 0; i < nPoints; i ++)
		{
			cp.Add(new ControlPoint(DeserializeVector3(),DeserializeBool()));
		}
		return cp;
	}
	
	public void Serialize(Rect rect)
	{
		// x, y, width, height as four floats; DeSerializeRect passes them to the Rect constructor
		// in that order.
		Serialize(rect.x);
		Serialize(rect.y);
		Serialize(rect.width);
		Serialize(rect.height);
	}
	
	public Rect DeSerializeRect()
	{
		return new Rect(DeserializeFloat(),DeserializeFloat(),DeserializeFloat(),DeserializeFloat());
	}
	
	public void Serialize(Mesh mesh)
	{
		// A leading bool marks whether a mesh follows, so a null mesh costs one byte and
		// DeSerializeMesh returns null for it.
		if(mesh == null)
		{
			Serialize(false);
			return;
		}
		Serialize(true);
		
		// Each vertex then takes 28 bytes, 12 for position and 16 for colour; a 3-vertex mesh adds
		// 4 + 84 bytes here.
		Serialize(mesh.vertexCount);
		// Each vertex is written together with its colour; a mesh without vertex colours writes
		// white, the colour such a mesh is drawn with.
		for(int i = 0 ; i < mesh.vertexCount ; i++)
		{
			Serialize(mesh.vertices[i]);
			Serialize(i < mesh.colors.Length ? mesh.colors[i] : Color.white);
		}
		// Normals, tangents and each UV set are written as their own count-prefixed arrays, so an
		// empty one is just a count of 0.
		Serialize(mesh.normals.Length);
		for(int i = 0 ; i < mesh.normals.Length ; i++)
		{
			Serialize(mesh.normals[i]);
		}
		Serialize(mesh.tangents.Length);
		for(int i = 0 ; i < mesh.tangents.Length ; i++)
		{
			Serialize(mesh.tangents[i]);
		}
		Serialize(mesh.uv.Length);
		for(int i = 0 ; i < mesh.uv.Length ; i++)
		{
			Serialize(mesh.uv[i]);
		}
		Serialize(mesh.uv2.Length);
		for(int i = 0 ; i < mesh.uv2.Length ; i++)
		{
			Serialize(mesh.uv2[i]);
		}
		Serialize(mesh.uv3.Length);
		for(int i = 0 ; i < mesh.uv3.Length ; i++)
		{
			Serialize(mesh.uv3[i]);
		}
		Serialize(mesh.uv4.Length);
		for(int i = 0 ; i < mesh.uv4.Length ; i++)
		{
			Serialize(mesh.uv4[i]);
		}
		Serialize(mesh.subMeshCount);
		// Per submesh: the index count, the indices as ints, then the topology as an int.
		for(int i = 0 ; i < mesh.subMeshCount ; i++)
		{
			Serialize(mesh.GetIndices(i).Length);
			for(int j = 0 ; j < mesh.GetIndices(i).Length ; j++)
			{
				Serialize(mesh.GetIndices(i)[j]);
			}
			Serialize((int)mesh.GetTopology(i));
		}
	}
	
	public Mesh DeSerializeMesh()
	{
		// The presence flag written by Serialize(Mesh) decides whether anything else follows.
		if(!DeserializeBool())
			return null;
		
		Mesh mesh = new Mesh();
		int nVert = DeserializeInt();
		Vector3[] vertices = new Vector3[nVert];
		Color[] colors = new Color[nVert];
		for(int i = 0 ; i < nVert ; i ++)
		{
			vertices[i] = DeserializeVector3();
			colors[i] = DeSerializeColor();
		}
		// Vertices are assigned first, because the mesh's other per-vertex arrays and its indices
		// are checked against them.
		mesh.vertices = vertices;
		mesh.colors = colors;
		int nNormals = DeserializeInt();
		Vector3[] normals = new Vector3[nNormals];
		for(int i = 0 ; i < nNormals ; i ++)
		{
			normals[i] = DeserializeVector3();
		}
		mesh.normals = normals;
		int nTangents = DeserializeInt();
		Vector4[] tangents = new Vector4[nTangents];
		for(int i = 0 ; i < nTangents ; i ++)
		{
			tangents[i] = DeserializeVector4();
		}
		mesh.tangents = tangents;
		int nUV = DeserializeInt();
		Vector2[] uvs = new Vector2[nUV];
		for(int i = 0 ; i < nUV ; i ++)
		{
			uvs[i] = DeserializeVector2();
		}
		mesh.uv = uvs;
		int nUV2 = DeserializeInt();
		Vector2[] uvs2 = new Vector2[nUV2];
		for(int i = 0 ; i < nUV2 ; i ++)
		{
			uvs2[i] = DeserializeVector2();
		}
		mesh.uv2 = uvs2;
		int nUV3 = DeserializeInt();
		Vector2[] uvs3 = new Vector2[nUV3];
		for(int i = 0 ; i < nUV3 ; i ++)
		{
			uvs3[i] = DeserializeVector2();
		}
		mesh.uv3 = uvs3;
		int nUV4 = DeserializeInt();
		Vector2[] uvs4 = new Vector2[nUV4];
		for(int i = 0 ; i < nUV4 ; i ++)
		{
			uvs4[i] = DeserializeVector2();
		}
		mesh.uv4 = uvs4;
		
		int nSubMeshes = DeserializeInt();
		// subMeshCount is set before the loop so that SetIndices can address submesh i.
		mesh.subMeshCount = nSubMeshes;
		for(int i = 0 ; i < nSubMeshes ; i ++)
		{
			int nIndices = DeserializeInt();
			int[] triangles = new int[nIndices];
			for(int j = 0 ; j < nIndices ; j ++)
			{
				triangles[j] = DeserializeInt();
			}
			// Topology follows the indices in the stream, so it is read after them and then passed
			// together with them.
			MeshTopology topology = (MeshTopology)DeserializeInt();
			mesh.SetIndices(triangles,topology,i);
		}
		return mesh;
	}
	
	public void Serialize(List<PathSegment> segments)
	{
		// Per segment: start and end, read back as floats, then type, read back as an int cast to
		// PathSegment.SurfaceType.
		Serialize(segments.Count);
		for(int i = 0; i < segments.Count ; i++)
		{
			Serialize(segments[i].start);
			Serialize(segments[i].end);
			Serialize(segments[i].type);
		}
	}
	
	public List<PathSegment> DeSerializeListOfPathSegments()
	{
		List<PathSegment> segments = new List<PathSegment>();
		int nSegments = DeserializeInt();
		for(int i = 0; i < nSegments ; i++)
		{
			segments.Add(new PathSegment(DeserializeFloat(),DeserializeFloat(),(PathSegment.SurfaceType)DeserializeInt()));
		};
		return segments;
	}
	
	public void Serialize(RageCurve curve)
	{
		// Per point: position, in and out control vectors, then natural and widthMultiplier, read
		// back as three Vector3s, a bool and a float.
		Serialize(curve.points.Length);
		for(int i = 0; i < curve.points.Length; i ++)
		{
			Serialize(curve.points[i].point);
			Serialize(curve.points[i].inCtrl);
			Serialize(curve.points[i].outCtrl);
			Serialize(curve.points[i].natural);
			Serialize(curve.points[i].widthMultiplier);
		}
	}
	
	public RageCurve DeSerializeRageCurve()
	{
		int length = DeserializeInt();
		Vector3[] points = new Vector3[length];
		// Control points are interleaved two per point, in at 2i and out at 2i+1, so point 3 uses
		// slots 6 and 7.
		Vector3[] ctrlPoints = new Vector3[length * 2];
		bool[] natural = new bool[length];
		float[] widthMultiplier = new  float[length];
		for(int i = 0; i < length; i ++)
		{
			points[i] = DeserializeVector3();
			ctrlPoints[i * 2] = DeserializeVector3();
			ctrlPoints[i * 2 + 1] = DeserializeVector3();
			natural[i] = DeserializeBool();
			widthMultiplier[i] = DeserializeFloat();
		}
		RageCurve c = new RageCurve( points, ctrlPoints, natural, widthMultiplier );
		return c;
	}
	
	public void Serialize(System.Object obj)
	{
		// The overload is chosen from the exact runtime type, so obj must be non-null, and a type
		// not matched exactly, such as a subclass, falls through to the error log. The five
		// primitives are matched by TypeCode first.
		Type type = obj.GetType();
		switch (Type.GetTypeCode(type))
		{
			case TypeCode.Int32:
				Serialize((int)obj);
				break;
			case TypeCode.Single:
				Serialize((float)obj);
				break;
			case TypeCode.String:
				Serialize((string)obj);
				break;
			case TypeCode.Double:
				Serialize((double)obj);
				break;
			case TypeCode.Boolean:
				Serialize((bool)obj);
				break;
			default:
				if( type == typeof(Vector3))
				{
					Serialize((Vector3)obj);
				}
				else if( type == typeof(Vector4))
				{
					Serialize((Vector4)obj);
				}
				else if( type == typeof(Vector2))
				{
					Serialize((Vector2)obj);
				}
				else if (type == typeof(Quaternion))
				{
					Serialize((Quaternion)obj);
				}
				else if( type == typeof(AnimationCurve))
				{
					Serialize((AnimationCurve)obj);
				}
				else if( type == typeof(ParticleSystem.MinMaxCurve))
				{
					Serialize((ParticleSystem.MinMaxCurve) obj);
				}
				else if( type == typeof(Color))
				{
					Serialize((Color) obj);
				}
				else if( type == typeof(Rect))
				{
					Serialize((Rect) obj);
				}
				else if( type == typeof(List<CurvePoint>))
				{
					Serialize((List<CurvePoint>) obj);
				}
				else if( type == typeof(List<PathPoint2D>))
				{
					Serialize((List<PathPoint2D>) obj);
				}
				else if( type == typeof(List<ControlPoint>))
				{
					Serialize((List<ControlPoint>) obj);
				}
				else if(type == typeof(Mesh))
				{
					Serialize((Mesh) obj);
				}
				else if(type == typeof(List<PathSegment>))
				{
					Serialize((List<PathSegment>) obj);
				}
				else if(type == typeof(RageCurve))
				{
					Serialize((RageCurve)obj);
				}
				else
				{
					// An unmatched type writes no bytes.
					Debug.LogError("No Serialization Method found for " + type);
				}
				break;
		}
	}
	
	public System.Object Deserialize(Type t, Component correspondingComponent = null)
	{
		// Mirrors Serialize(object): the requested type picks the reader, and value types come
		// back boxed, so callers cast the result.
		switch(Type.GetTypeCode(t))
		{
			case TypeCode.Int32:
				return DeserializeInt();
			case TypeCode.Single:
				return DeserializeFloat();
			case TypeCode.String:
				return DeserializeString();
			case TypeCode.Double:
				return DeserializeDouble();
			case TypeCode.Boolean:
				return DeserializeBool();
			default:
			if( t == typeof(Vector3))
				{
					return DeserializeVector3();
				}
				else if( t == typeof(Vector4))
				{
					return DeserializeVector4();
				}
				else if( t == typeof(Vector2))
				{
					return DeserializeVector2();
				}
				else if (t == typeof(Quaternion))
				{
					return DeserializeQuaternion();
				}
				else if( t == typeof(AnimationCurve))
				{
					return DeSerializeAnimationCurve();
				}
				else if( t == typeof(ParticleSystem.MinMaxCurve))
				{
					return DeSerializeMinMaxCurve();
				}
				else if( t == typeof(Color))
				{
					return DeSerializeColor();
				}
				else if( t == typeof(Rect))
				{
					return DeSerializeRect();
				}
				else if( t == typeof(List<CurvePoint>) )
				{
					return DeSerializeListOfCurvePoints();
				}
				else if( t == typeof(List<PathPoint2D>))
				{
					return DeSerializeListOfPathPoint2D();
				}
				else if( t == typeof(List<ControlPoint>))
				{
					return DeSerializeListOfControlPoints();
				}
				else if(t == typeof(Mesh))
				{
					return DeSerializeMesh();
				}
				else if(t == typeof(List<PathSegment>))
				{
					return DeSerializeListOfPathSegments();
				}
				else if(t == typeof(RageCurve))
				{
					return DeSerializeRageCurve();
				}
				else
				{
					// Reads nothing and returns null, leaving the cursor where it was.
					Debug.LogError("No Deserialization Method found for " + t);
					return null;
				}
		}
		
	}
	
	/// <summary>
	/// Reads from an array the caller supplies and advances the caller's cursor through ref,
	/// leaving the instance index untouched.
	/// </summary>
	private Vector3 DeserializeVector3(byte[] bytes, ref int index)
	{
		Vector3 v = new Vector3();
		v.x = BitConverter.ToSingle(bytes,index);
		index += sizeof(float);
		v.y = BitConverter.ToSingle(bytes,index);
		index += sizeof(float);
		v.z = BitConverter.ToSingle(bytes,index);
		index += sizeof(float);
		
		return v;
	}
	
	/// <summary>
	/// Same pattern for four floats in x, y, z, w order.
	/// </summary>
	private Quaternion DeserializeQuaternion(byte[] bytes, ref int index)
	{
		Quaternion q = new Quaternion();
		q.x = BitConverter.ToSingle(bytes,index);
		index += sizeof(float);
		q.y = BitConverter.ToSingle(bytes,index);
		index += sizeof(float);
		q.z = BitConverter.ToSingle(bytes,index);
		index += sizeof(float);
		q.w = BitConverter.ToSingle(bytes,index);
		index += sizeof(float);
		return q;
	}
	
	private byte[] GetBytes(Vector2 v)
	{
		// Capacity 8 fits two 4-byte floats; components go in x, y order, as DeserializeVector2
		// reads them.
		List<byte> bytes = new List<byte>(8);
		bytes.AddRange( BitConverter.GetBytes(v.x) );
		bytes.AddRange( BitConverter.GetBytes(v.y) );
		
		return bytes.ToArray();
	}
	
	private byte[] GetBytes(Vector3 v)
	{
		List<byte> bytes = new List<byte>(12);
		bytes.AddRange( BitConverter.GetBytes(v.x) );
		bytes.AddRange( BitConverter.GetBytes(v.y) );
		bytes.AddRange( BitConverter.GetBytes(v.z) );
		
		return bytes.ToArray();
	}
	
	private byte[] GetBytes(Vector4 v)
	{
		// 16 bytes in x, y, z, w order, the order DeserializeVector4 reads.
		List<byte> bytes = new List<byte>(16);
		bytes.AddRange( BitConverter.GetBytes(v.x) );
		bytes.AddRange( BitConverter.GetBytes(v.y) );
		bytes.AddRange( BitConverter.GetBytes(v.z) );
		bytes.AddRange( BitConverter.GetBytes(v.w) );
		
		return bytes.ToArray();
	}
	
	private byte[] GetBytes(Quaternion q)
	{
		// Quaternion components in x, y, z, w order, matching DeserializeQuaternion.
		List<byte> bytes = new List<byte>(16);
		bytes.AddRange( BitConverter.GetBytes(q.x) );
		bytes.AddRange( BitConverter.GetBytes(q.y) );
		bytes.AddRange( BitConverter.GetBytes(q.z) );
		bytes.AddRange( BitConverter.GetBytes(q.w) );
		
		return bytes.ToArray();
	}
}
