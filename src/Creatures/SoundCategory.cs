using UnityEngine;

namespace Creatures
{
public enum SoundCategory
{
    /* 사운드 타입 */ 
    None      = 0,            // 없는 자원
    Sfx,                      // 사운드 효과를 내기 위한 타입
    Bgm,                      // play back 음악 타입 
    BgmDungeon,                      // play back 음악 타입 
}
}
