using UnityEngine;

namespace Studio.BC
{
}
